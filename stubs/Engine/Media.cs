// Part of the plain stand-in of the Unity engine API (not the engine): animation, sound and display,
// kept as state that the host can read. Nothing is drawn or heard: sounds played, texts shown and
// clips started go to the host's log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public float speed = 1;
		// The root motion of the last frame; the host sets it.
		public Vector3 deltaPosition;

		public void SetBool(string name, bool value)
		{
			if (GetBool(name) != value) EngineHost.Log("animator " + gameObject.name + ": " + name + " " + value);
			bools[name] = value;
		}
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }

		internal override void CopyState(Component from)
		{
			var a = (Animator)from;
			foreach (var p in a.bools) bools[p.Key] = p.Value;
			foreach (var p in a.floats) floats[p.Key] = p.Value;
		}
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Once;
		public AnimationClip() { }
		public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Once)
		{
			this.name = name;
			this.length = length;
			this.wrapMode = wrapMode;
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		public string name;
		public float speed = 1;
		public float time;
		public float weight;
		public bool enabled;
		public float length { get { return clip.length; } }
		public WrapMode wrapMode { get { return clip.wrapMode; } }
	}

	// The legacy Animation: one clip plays (Play, CrossFade), others wait in a queue (PlayQueued) or
	// blend in (Blend); a clip that is not looping ends after its length at its speed.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<AnimationState> queue = new List<AnimationState>();
		AnimationState current;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		public bool IsPlaying(string name)
		{
			return current != null && current.name == name || states.Any(s => s.name == name && s.enabled);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			queue.Clear();
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.weight = 0; }
			if (current != s) Start(s);
			return true;
		}

		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// Both CrossFade overloads switch at once and ignore fadeLength here, unlike Unity, which
		/// fades the weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }

		/// <summary>
		/// Here the weight is set at once, fadeLength is ignored and the playing clip is left
		/// alone. Unity instead fades any state, the playing one included, toward targetWeight.
		/// </summary>
		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = this[name];
			if (s == null || s == current) return;
			s.enabled = targetWeight > 0;
			s.weight = targetWeight;
		}

		public AnimationState PlayQueued(string name)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			if (current == null) Start(s);
			else queue.Add(s);
			return s;
		}

		void Start(AnimationState s)
		{
			current = s;
			s.time = 0;
			s.weight = 1;
			EngineHost.Log("animation " + gameObject.name + ": " + s.name);
		}

		// One frame of the clips.
		internal void Tick(float dt)
		{
			if (current == null) return;
			current.time += dt * current.speed;
			bool ended = current.wrapMode != WrapMode.Loop && (current.speed >= 0 ? current.time >= current.length : current.time <= 0);
			if (!ended) return;
			current = null;
			if (queue.Count > 0)
			{
				AnimationState next = queue[0];
				queue.RemoveAt(0);
				Start(next);
			}
		}

		internal override void CopyState(Component from)
		{
			foreach (AnimationState s in ((Animation)from).states) AddClip(s.clip, s.name);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		internal bool awoken;

		// Plays its clip when its object first becomes active; one in the scene as it loads (before
		// the first frame) plays at the first frame, with the clip the host gave it.
		internal override void Awaken()
		{
			if (awoken || Time.frameCount == 0) return;
			awoken = true;
			if (playOnAwake && clip != null && enabled) Play();
		}
		bool paused;
		double startedAt = double.NegativeInfinity;

		public bool isPlaying
		{
			get { return clip != null && !paused && Time.now - startedAt < clip.length; }
		}

		bool CanPlay()
		{
			if (enabled && gameObject.activeInHierarchy) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		public void Play()
		{
			if (!CanPlay()) return;
			paused = false;
			startedAt = Time.now;
			EngineHost.Log("sound " + (clip == null ? "(none)" : clip.name) + " on " + gameObject.name);
		}

		public void Pause()
		{
			if (!isPlaying) return;
			paused = true;
			EngineHost.Log("sound paused on " + gameObject.name);
		}

		public void Stop() { startedAt = double.NegativeInfinity; paused = false; }

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (CanPlay()) EngineHost.Log("sound " + (oneShot == null ? "(none)" : oneShot.name) + " once on " + gameObject.name);
		}

		internal override void CopyState(Component from)
		{
			awoken = false;
			Stop();
		}

		/// <summary>
		/// This only logs, unlike Unity, which creates a temporary object with an AudioSource at
		/// the position, plays the clip and destroys it afterwards.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			EngineHost.Log("sound " + (clip == null ? "(none)" : clip.name) + " at " + position);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public static class RenderSettings
	{
		public static float ambientIntensity = 1;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : default(Vector2); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// This is a plain field, so Instantiate copies the reference and clones share their
		/// prefab's Material. Unity's material getter gives each renderer its own copy.
		/// </summary>
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		int Index(int x, int y)
		{
			return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1);
		}
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Apply() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];

		// Each vertex's normal: the sum of the faces around it, normalised.
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 f = Vector3.Cross(b - a, c - a);
				n[triangles[i]] += f;
				n[triangles[i + 1]] += f;
				n[triangles[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh
		{
			// The getter returns sharedMesh itself, so edits through mesh reach every filter
			// sharing it. Unity gives the filter its own copy of a shared mesh on first access.
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Font : Object { }
	public class GUISkin : Object { }

	public class GUIText : Behaviour
	{
		string shown = "";
		public int fontSize;
		public Color color = Color.white;
		public Vector2 pixelOffset;

		public string text
		{
			get { return shown; }
			set
			{
				if (shown != value) EngineHost.Log("text " + gameObject.name + ": " + value);
				shown = value;
			}
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get { return EngineHost.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		// The ray from the camera through a screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float x = (2 * position.x / Screen.width - 1) * tan * aspect;
			float y = (2 * position.y / Screen.height - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
		public float angularVelocity;
		public float rndAngularVelocity;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string shown = "";
		public string text
		{
			get { return shown; }
			set
			{
				if (shown != value) EngineHost.Log("text " + gameObject.name + ": " + value);
				shown = value;
			}
		}
	}
}

namespace UnityEngine.Audio
{
	// Only so that `using UnityEngine.Audio;` compiles: the scripts use nothing of it.
	public class AudioMixer : Object { }
}

namespace UnityEngine.Rendering
{
	// Only so that `using UnityEngine.Rendering;` compiles: the scripts use nothing of it.
	public enum ShadowCastingMode { Off, On }
}
