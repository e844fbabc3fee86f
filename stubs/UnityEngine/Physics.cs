// Stand-in for the Unity engine: colliders, overlap triggers/collisions, CharacterController and NavMeshAgent
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public static class Physics
	{
		/// <summary>
		/// Gravity is fixed here, while Unity's Physics.gravity can also be set.
		/// </summary>
		public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } }
		internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		internal static Dictionary<(int, int), (Collider a, Collider c, bool trigger)> pairs = new Dictionary<(int, int), (Collider, Collider, bool)>();

		/// <summary>
		/// This sends trigger and collision messages for any two overlapping bounding boxes and
		/// never pushes them apart, while Unity also needs a Rigidbody on one of the pair.
		/// </summary>
		internal static void Step()
		{
			List<Collider> cs = Host.Live<Collider>().FindAll(c => c.enabled);
			var now = new HashSet<(int, int)>();
			var b = cs.ConvertAll(c => c.Bounds());
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], c = cs[j];
					if (a.go == c.go || Related(a.go, c.go) || Related(c.go, a.go)) continue;
					if (ignored.Contains((Math.Min(a.go.layer, c.go.layer), Math.Max(a.go.layer, c.go.layer)))) continue;
					if (!Overlap(b[i], b[j])) continue;
					now.Add((a.id, c.id));
					bool trigger = a.isTrigger || c.isTrigger;
					string phase = pairs.ContainsKey((a.id, c.id)) ? "Stay" : "Enter";
					pairs[(a.id, c.id)] = (a, c, trigger);
					Notify(a, c, trigger, phase);
				}
			foreach (var kv in new List<KeyValuePair<(int, int), (Collider a, Collider c, bool trigger)>>(pairs))
			{
				if (now.Contains(kv.Key)) continue;
				pairs.Remove(kv.Key);
				if (Valid(kv.Value.a) && Valid(kv.Value.c)) Notify(kv.Value.a, kv.Value.c, kv.Value.trigger, "Exit");
			}
		}
		static bool Valid(Collider c) { return !c.dead && c.enabled && c.go.activeInHierarchy; }
		static bool Related(GameObject a, GameObject b)
		{
			for (Transform t = b.transform.parent_; t != null; t = t.parent_) if (t.go == a) return true;
			return false;
		}
		static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		}
		static void Notify(Collider a, Collider c, bool trigger, string phase)
		{
			Send(a.go, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)c : new Collision { collider = c });
			Send(c.go, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? (object)a : new Collision { collider = a });
		}
		internal static void Send(GameObject g, string message, object arg)
		{
			if (g.dead || !g.activeInHierarchy) return;
			foreach (Component k in g.components.ToArray()) if (k is MonoBehaviour m && m.awoken && !m.dead) Host.Send(m, message, arg);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual (Vector3, Vector3) Bounds() { Vector3 p = transform.position; return (p, p); }
		internal (Vector3, Vector3) Box(Vector3 center, Vector3 half)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(center), s = t.lossyScale, e = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
			Vector3 ax = t.rotation * Vector3.right, ay = t.rotation * Vector3.up, az = t.rotation * Vector3.forward;
			Vector3 w = new Vector3(Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
				Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z, Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
			return (c - w, c + w);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override (Vector3, Vector3) Bounds() { return Box(center, size * 0.5f); }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f;
		public Vector3 center;
		public CollisionFlags collisionFlags { get; private set; }
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		internal override (Vector3, Vector3) Bounds() { return Box(center, new Vector3(radius, Math.Max(height * 0.5f, radius), radius)); }
		/// <summary>
		/// This only stops the motion at y = 0 and ignores other colliders, while Unity's
		/// CharacterController slides along any collider in the way.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			collisionFlags = CollisionFlags.None;
			if (to.y <= 0) { to.y = 0; collisionFlags = CollisionFlags.Below; }
			transform.position = to;
			isGrounded = to.y <= 1e-3f;
			velocity = Time.deltaTime > 0 ? (to - from) * (1f / Time.deltaTime) : Vector3.zero;
			return collisionFlags;
		}
	}

	public class Collision
	{
		internal Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class ControllerColliderHit { }

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		internal bool hasPath, stopped;
		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
		public void Stop(bool stopUpdates) { stopped = true; }
		public void Resume() { stopped = false; }
		/// <summary>
		/// This moves straight to the destination at full speed and turns at once, while Unity's
		/// agent follows a NavMesh path with acceleration and a turn rate.
		/// </summary>
		internal void Step()
		{
			if (!hasPath || stopped) return;
			Vector3 p = transform.position, d = destination - p;
			d.y = 0;
			if (d != Vector3.zero) transform.rotation = Quaternion.LookRotation(d, Vector3.up);
			Vector3 goal = new Vector3(destination.x, p.y, destination.z);
			transform.position = Vector3.MoveTowards(p, goal, speed * Time.deltaTime);
			if (transform.position == goal) hasPath = false;
		}
	}
}
