// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and invokes
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool active { get { return go.active; } set { go.active = value; } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		internal bool enabled_ = true;
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (this is MonoBehaviour m && m.awoken && go.activeInHierarchy && !go.asset) Host.Send(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal int woke;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			if (!go.activeInHierarchy || go.asset)
			{
				Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			c.frame = Time.frameCount;
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
		}
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == (object)this); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double until = -1;
		internal Coroutine waitFor;
		internal bool done;
		internal int frame;

		internal void Step()
		{
			while (stack.Count > 0)
			{
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Host.Error(x); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator n) { stack.Push(n); continue; }
				if (y is WaitForSeconds w) until = Host.time + w.seconds;
				else if (y is Coroutine c) waitFor = c;
				return;
			}
			done = true;
		}

		internal bool Ready()
		{
			if (waitFor != null) { if (!waitFor.done) return false; waitFor = null; }
			if (until >= 0) { if (Host.time + 1e-5 < until) return false; until = -1; }
			return true;
		}
	}

	public sealed class WWW : YieldInstruction, IDisposable
	{
		public byte[] bytes { get; private set; }
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			// Only local paths are read; a missing file gives empty bytes and no error, where
			// Unity's WWW sets error.
			bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
		}
		public void Dispose() { bytes = null; }
	}
}
