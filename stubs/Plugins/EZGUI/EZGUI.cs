// Stand-in for the EZ GUI plugin: buttons, labels, sprites, scroll lists and panels as the game uses them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, DRAG }
	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public interface IUIObject
{
	object Data { get; }
	GameObject gameObject { get; }
	Transform transform { get; }
	void RemoveInputDelegate(EZInputDelegate del);
}

public interface IEZDragDrop
{
	object Data { get; }
}

public class UIButton : MonoBehaviour, IUIObject, IEZDragDrop
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public object data;
	public float width, height;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	EZInputDelegate inputDelegate;

	public object Data { get { return data; } set { data = value; } }
	public CONTROL_STATE controlState { get; private set; }
	public bool controlIsEnabled
	{
		get { return controlState != CONTROL_STATE.DISABLED; }
		set { controlState = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED; }
	}
	public void SetControlState(CONTROL_STATE s) { controlState = s; }
	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
	public void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }
	internal virtual void Tapped() { }

	/// <summary>
	/// HostInput is this stub's entry point for a pointer event: it drops events on disabled or
	/// inactive controls, runs the delegates and then calls the named method. EZ GUI's real
	/// controls get their input from UIManager's pointer handling instead.
	/// </summary>
	public void HostInput(POINTER_INFO.INPUT_EVENT evt)
	{
		if (!controlIsEnabled || !gameObject.activeInHierarchy) return;
		if (evt == POINTER_INFO.INPUT_EVENT.TAP) { UIManager.instance.FocusGameObject = gameObject; Tapped(); }
		POINTER_INFO ptr = new POINTER_INFO { evt = evt, targetObj = this };
		EZInputDelegate d = inputDelegate;
		if (d != null) d(ref ptr);
		if (evt != whenToInvoke || scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
		for (System.Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null) { m.Invoke(scriptWithMethodToInvoke, BindingFlags.DoNotWrapExceptions, null, null, null); return; }
		}
	}
}

/// <summary>
/// Only stores the string; EZ GUI's SpriteText also builds and draws the text mesh.
/// </summary>
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public string Text { get { return text; } set { text = value; } }
}

public class PackedSprite : MonoBehaviour
{
	public float width, height;
	public bool hidden;
	/// <summary>
	/// SetSize and Hide only record values in this stub; in EZ GUI they resize the sprite and hide
	/// its renderer.
	/// </summary>
	public void SetSize(float w, float h) { width = w; height = h; }
	public void Hide(bool tf) { hidden = tf; }
}

public class UIListItem : MonoBehaviour { }
public class UIListItemContainer : MonoBehaviour { }

public class UIScrollList : MonoBehaviour
{
	readonly List<GameObject> items = new List<GameObject>();
	GameObject container;
	public float ScrollPosition { get; set; }
	public int SelectedIndex { get; private set; }
	public int Count { get { return items.Count; } }
	public GameObject GetItem(int i) { return items[i]; }

	public void AddItem(GameObject item)
	{
		if (container == null) { container = new GameObject("Container"); container.transform.parent = transform; }
		item.transform.parent = container.transform;
		items.Add(item);
	}
	public void ClearList(bool destroy)
	{
		foreach (GameObject go in items)
			if (go != null) { if (destroy) Destroy(go); else go.transform.parent = null; }
		items.Clear();
	}
	public void ScrollListTo(float pos) { ScrollPosition = pos; }
	/// <summary>
	/// Jumps to the item at once and ignores scrollTime, whereas EZ GUI's list scrolls there over
	/// scrollTime seconds.
	/// </summary>
	public void ScrollToItem(int index, float scrollTime) { ScrollPosition = items.Count > 1 ? Mathf.Clamp(index / (float)(items.Count - 1), 0f, 1f) : 0f; }
	public void SetSelectedItem(int index) { SelectedIndex = index; }
}

// A tab is a control: a tap brings in its panel through the panel manager, then calls its method.
public class UIPanelTab : UIButton
{
	public GameObject panel;
	public UIPanelManager panelManager;
	bool value;
	public int State { get; private set; }
	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (panel != null) panel.SetActive(value);
			if (value && panelManager != null) panelManager.current = this;
		}
	}
	public void Start() { if (panel != null) panel.SetActive(value); }
	public void SetState(int s) { State = s; }
	internal override void Tapped() { if (panelManager != null) panelManager.Dismiss(); Value = true; }
}

public class UIPanelManager : MonoBehaviour
{
	internal UIPanelTab current;
	public void Dismiss() { if (current != null) current.Value = false; current = null; }
}

public class UIManager : MonoBehaviour
{
	static UIManager inst;
	public GameObject FocusGameObject { get; internal set; }
	public static UIManager instance
	{
		get
		{
			if (inst == null) inst = new GameObject("UIManager").AddComponent<UIManager>();
			return inst;
		}
	}
	public static Camera mainCamera { get { return instance.GetComponentInChildren<Camera>(); } }
	void Awake() { if (inst == null) inst = this; }
}
