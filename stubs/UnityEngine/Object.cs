// Stand-in for the Unity engine: Object (Unity null semantics, Instantiate, Destroy), assets and attributes
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		internal int session = Host.session, id = ++count;
		static int count;
		internal bool dead { get { return destroyed || session != Host.session; } }
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.dead; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? IsNull(this) : o is Object u && this == u; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.destroyQueue.Add((obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		internal virtual Object CloneAsset() { Object c = (Object)MemberwiseClone(); c.destroyed = false; c.session = Host.session; return c; }

		static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { Object c = original.CloneAsset(); c.name = original.name + "(Clone)"; return c; }
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = pos ?? src.transform.position;
			copy.transform.localRotation = pos != null ? rot : src.transform.rotation;
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			foreach (var kv in map) if (kv.Value is Component c) c.OnCloned();
			Host.Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g.active_ = src.active_;
			Transform t = g.transform, st = src.transform;
			map[src] = g; map[st] = t;
			if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g; g.components.Add(n); map[c] = n;
				if (n is Behaviour b) b.enabled_ = ((Behaviour)c).enabled_;
			}
			foreach (Transform ch in st.children.ToArray()) CopyTree(ch.gameObject, t, map);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var f)) return f;
			var l = new List<FieldInfo>();
			for (Type x = t; x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(Object); x = x.BaseType)
				l.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fieldCache[t] = l.ToArray();
		}

		/// <summary>
		/// This copies every instance field, private and non-serialized ones included, and shares
		/// plain object references, making new containers only for arrays and List&lt;T&gt;;
		/// Unity's Instantiate copies only serialized fields and makes separate copies of
		/// serializable class instances.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
			if (v is Array a)
			{
				var c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) if (c.GetValue(i) is Object e) c.SetValue(Remap(e, map), i);
				return c;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) c.Add(Remap(e, map));
				return c;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class ScriptableObject : Object { }
	public class TextAsset : Object { internal string text_ = ""; public string text { get { return text_; } } }
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Shader : Object { }

	public class Material : Object
	{
		internal Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white }, { "_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f) } };
		internal Renderer owner;
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string n) { return colors.ContainsKey(n); }
		public Color GetColor(string n) { return colors.TryGetValue(n, out var c) ? c : new Color(0, 0, 0, 0); }
		public void SetColor(string n, Color c) { colors[n] = c; }
		internal override Object CloneAsset() { var m = (Material)base.CloneAsset(); m.colors = new Dictionary<string, Color>(colors); return m; }
	}
}
