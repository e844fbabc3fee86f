// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip and AnimationEvent
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f, frameRate = 30f;
		public bool loop;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public sealed class AnimationEvent
	{
		public string functionName, stringParameter;
		public float time;
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return r != null; }
	}

	public sealed class AnimationState : TrackedReference
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();
		public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		AnimationState State(string name)
		{
			// An unknown name gets a new one-second clip here, so Play and PlayQueued always find
			// a state; Unity instead reports that the animation could not be found and plays
			// nothing.
			if (this[name] == null) AddClip(new AnimationClip { name = name }, name);
			return this[name];
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play(string name)
		{
			AnimationState s = State(name);
			queue.Clear();
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.time = 0; }
			if (!s.enabled) { s.enabled = true; s.time = 0; }
			return true;
		}
		public AnimationState PlayQueued(string name)
		{
			AnimationState s = State(name);
			if (states.Exists(o => o.enabled)) queue.Add(s); else Play(name);
			return s;
		}
		public void Stop() { queue.Clear(); foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		internal override void OnCloned()
		{
			states = states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed });
			queue = new List<AnimationState>();
		}

		internal void Step()
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time, to = from + Time.deltaTime * s.speed, len = s.clip.length;
				bool ends = to >= len && (!s.clip.loop || queue.Count > 0);
				s.time = to;
				Fire(s, from, Math.Min(to, len));
				if (ends) { s.enabled = false; s.time = 0; }
				else if (to >= len && len > 0) { s.time = to % len; Fire(s, 0, s.time); }
				if (dead) return;
			}
			if (queue.Count > 0 && !states.Exists(o => o.enabled))
			{
				AnimationState n = queue[0];
				queue.RemoveAt(0);
				n.enabled = true; n.time = 0;
			}
		}

		void Fire(AnimationState s, float from, float to)
		{
			foreach (AnimationEvent e in s.clip.events.ToArray())
				if ((e.time > from || from == 0 && e.time == 0) && e.time <= to && to > from && s.enabled) Send(e);
		}
		void Send(AnimationEvent e)
		{
			if (go.dead || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || !m.awoken || m.dead) continue;
				MethodInfo mi = Host.Method(m.GetType(), e.functionName);
				// A method no behaviour has is skipped silently; Unity reports an animation event
				// with no receiver as an error.
				if (mi == null) continue;
				ParameterInfo[] ps = mi.GetParameters();
				Host.Call(m, mi, ps.Length == 0 ? null : ps[0].ParameterType == typeof(string) ? e.stringParameter : (object)e);
			}
		}
	}
}
