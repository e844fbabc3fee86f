// Stand-in for the Unity engine: Camera, Renderer, AudioSource, ParticleSystem, Light, GUITexture and GUI
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f;
		public bool orthographic;
		public static Camera main
		{
			get
			{
				Camera first = null;
				// With no enabled camera tagged MainCamera this falls back to the first live
				// camera, where Unity returns null.
				foreach (Camera c in Host.Live<Camera>()) { if (c.tag == "MainCamera") return c; if (first == null) first = c; }
				return first;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float Half(float depth) { return orthographic ? orthographicSize : Math.Max(Math.Abs(depth), 1e-4f) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
		static float Aspect { get { return (float)Screen.width / Screen.height; } }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Half(v.z);
			return new Vector3(0.5f + v.x / (2 * h * Aspect), 0.5f + v.y / (2 * h), v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = Half(p.z);
			return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * 2 * h * Aspect, (p.y - 0.5f) * 2 * h, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		public Material material { get { return materials[0]; } set { mats = new[] { value }; } }
		public Material[] materials
		{
			get
			{
				if (mats.Length == 0) mats = new[] { new Material { name = "Default-Diffuse" } };
				for (int i = 0; i < mats.Length; i++)
					if (mats[i] != null && mats[i].owner != this)
					{
						Material m = (Material)mats[i].CloneAsset();
						m.name = mats[i].name + " (Instance)"; m.owner = this; mats[i] = m;
					}
				return (Material[])mats.Clone();
			}
			set { mats = (Material[])value.Clone(); }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f;
		public int priority = 128;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets the flag: no sound plays, and isPlaying stays true past the end of a
		/// non-looping clip, unlike Unity.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Does nothing, where Unity plays the clip at that point through a temporary object.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class ParticleSystem : Component
	{
		public float startDelay, startLifetime = 5f, startSize = 1f;
	}

	public class Light : Behaviour { }

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Texture texture;
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Rect r = pixelInset;
			r.x += p.x * Screen.width; r.y += p.y * Screen.height;
			return r.Contains(screenPosition);
		}
	}

	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
