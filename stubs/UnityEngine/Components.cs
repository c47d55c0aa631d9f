// Stand-in for Unity's plain components and assets: Camera (perspective or orthographic projection, no
// rendering), Renderer and Material, textures, Animation with its states (advanced each frame, no
// skinning), AudioSource (plays nothing, keeps what it played), ParticleEmitter and Mesh.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Animation builds a state per added clip only when one is first needed, taking the clip's own
	/// wrap mode unless that is Default. Host advances enabled states each frame, and the first
	/// queued name plays once nothing runs. Camera projects points through its transform, using
	/// Screen's size for the aspect ratio.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;

		/// <summary>The enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Component c in Host.Components())
					if (c is Camera && ((Camera)c).enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return (Camera)c;
				return null;
			}
		}

		float aspect { get { return (float)Screen.width / Screen.height; } }
		// Half the view's height at depth 1 (perspective) or in world units (orthographic).
		float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z);
			return new Vector3(0.5f + l.x / (h * aspect) / 2, 0.5f + l.y / h / 2, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			Vector3 l = new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
			return transform.position + transform.rotation * l;
		}

		/// <summary>
		/// Unlike Unity, whose ray starts on the near clip plane, the perspective ray here starts
		/// at the camera's position and the orthographic ray on the camera's own plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 v = new Vector3(screen.x / Screen.width, screen.y / Screen.height, 1);
			Vector3 far = ViewportToWorldPoint(v);
			if (orthographic) return new Ray(far - transform.forward, transform.forward);
			return new Ray(transform.position, far - transform.position);
		}
	}

	public class Texture : Object { public FilterMode filterMode; }
	public class Texture2D : Texture { }
	public class TextAsset : Object { public string text = string.Empty; }
	public class Mesh : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset; color = source.color;
			foreach (KeyValuePair<string, Color> c in source.colors) colors[c.Key] = c.Value;
		}
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; else colors[property] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;
		/// <summary>Reading it the first time gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				// The copy keeps the shared material's name, unlike Unity, which adds "
				// (Instance)" to it.
				if (instance == null) instance = sharedMaterial = new Material(sharedMaterial ?? new Material());
				return instance;
			}
			set { instance = sharedMaterial = value; }
		}
	}

	public class ParticleEmitter : Component { public bool emit = true; }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationEvent { }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight = 1;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip != null ? clip.length : 0; } }
		internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }
	}

	/// <summary>Legacy animation: clips by name, played states advance each frame.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		[Serializable]
		public class Entry { public string name; public AnimationClip clip; }

		[SerializeField] List<Entry> entries = new List<Entry>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<string> queued = new List<string>();
		WrapMode mode;

		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in States()) s.wrapMode = value; }
		}

		List<AnimationState> States()
		{
			foreach (Entry e in entries)
				if (!states.ContainsKey(e.name))
					states[e.name] = new AnimationState { name = e.name, clip = e.clip, wrapMode = e.clip != null && e.clip.wrapMode != WrapMode.Default ? e.clip.wrapMode : mode };
			return new List<AnimationState>(states.Values);
		}

		public IEnumerator GetEnumerator() { return States().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			entries.RemoveAll(e => e.name == newName);
			states.Remove(newName);
			entries.Add(new Entry { name = newName, clip = clip });
		}

		public AnimationState this[string name]
		{
			get { States(); AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
		}

		public bool isPlaying
		{
			get { foreach (AnimationState s in States()) if (Running(s)) return true; return false; }
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && Running(s); }

		static bool Running(AnimationState s) { return s.enabled && (s.Loops || s.time < s.length); }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			// A state already playing is not rewound; the others on its layer stop.
			foreach (AnimationState o in States()) if (o.layer == s.layer && o != s) o.enabled = false;
			if (!s.enabled) s.time = 0;
			s.enabled = true;
			s.weight = 1;
			return true;
		}

		/// <summary>
		/// Both overloads switch at once, as Play does, where Unity fades the weights over
		/// fadeLength (0.3 s when not given); Blend below likewise sets its weight at once.
		/// </summary>
		public bool CrossFade(string name) { return Play(name); }
		public bool CrossFade(string name, float fadeLength) { return Play(name); }

		public void Blend(string name, float targetWeight)
		{
			AnimationState s = this[name];
			if (s != null) { s.weight = targetWeight; s.enabled = true; }
		}

		public void PlayQueued(string name)
		{
			if (isPlaying) queued.Add(name); else Play(name);
		}

		public void CrossFadeQueued(string name) { PlayQueued(name); }

		public void Stop() { foreach (AnimationState s in States()) s.enabled = false; queued.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in States()) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (!s.Loops && s.time >= s.length) s.enabled = false;
			}
			if (queued.Count > 0 && !isPlaying) { string next = queued[0]; queued.RemoveAt(0); Play(next); }
		}
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing; it keeps what it was last asked to play, so a test can read it.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		[NonSerialized] public bool isPlaying;
		[NonSerialized] public AudioClip lastPlayed;
		/// <summary>
		/// isPlaying stays true until Stop, even after a non-looping clip would have ended, unlike
		/// Unity, where it turns false at the clip's end.
		/// </summary>
		public void Play() { isPlaying = clip != null; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { lastPlayed = oneShot; }
	}
}
