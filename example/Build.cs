/*
 * Makes a named GameObject, optionally parented and optionally inactive, and builds every other
 * helper on it. Add attaches one component to such an object, and Label, Button and Sound use Add
 * to create a text, a clickable control or an audio source with their starting values.
 */
using UnityEngine;

// Small helpers the scene and prefab builders use to lay out objects, labels and buttons.
public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static SpriteText Label(string name, Transform parent, string text = "")
	{
		SpriteText label = Add<SpriteText>(name, parent);
		label.Text = text;
		return label;
	}

	public static UIButton Button(string name, Transform parent, MonoBehaviour target = null, string method = null)
	{
		UIButton b = Add<UIButton>(name, parent);
		// The button stores its target and the name of the method to call; both stay null when
		// they are left out.
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	public static AudioSource Sound(string name, Transform parent)
	{
		return Add<AudioSource>(name, parent);
	}
}
