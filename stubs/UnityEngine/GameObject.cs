// Stand-in for the Unity engine: GameObject (components, activation, lookup by name and tag)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active_ = true, asset = Host.assetBuilding, keep;
		Transform transform_;
		/// <summary>
		/// Any string is accepted as a tag here, where Unity throws for a tag that is not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform_ = new Transform { go = this };
			components.Add(transform_);
			if (!asset) Host.objects.Add(this);
		}

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return active_; } }
		public bool activeInHierarchy { get { return active_ && (transform_.parent_ == null || transform_.parent_.go.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (active_ == value) return;
			bool was = activeInHierarchy;
			active_ = value;
			if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (Transform c in transform_.children.ToArray()) c.go.SetActiveRecursively(value);
			SetActive(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour m) Host.Added(m);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.dead) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t && !c.dead) return t;
			return default(T);
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform c in transform_.children)
			{
				t = c.go.GetComponentInChildren<T>();
				if (t != null) return t;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && !c.dead) l.Add(t);
			foreach (Transform c in transform_.children) c.go.Collect(l, inactive);
		}

		public static GameObject Find(string name)
		{
			string[] p = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Host.objects)
			{
				if (g.dead || g.name != p[0] || (name.StartsWith("/") && g.transform_.parent_ != null)) continue;
				GameObject r = p.Length == 1 ? g : g.transform_.Find(p[1])?.go;
				if (r != null && r.activeInHierarchy) return r;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag no object has simply gives null here, and an empty array below; Unity throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Host.objects) if (!g.dead && g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(g => !g.dead && g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}
}
