// Stand-in for the Unity engine's built-in components and assets (renderers, cameras, sound, animation, particles).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3
	}

	public enum LightType
	{
		Directional,
		Point
	}

	public class Shader : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	// Shader properties are kept by name; "_Color" is the main colour, "_MainTex" the main texture.
	public class Material : Object
	{
		public Shader shader;
		internal Renderer owner;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in source.textures) textures[p.Key] = p.Value;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				if (sharedMaterials.Length == 0)
				{
					sharedMaterials = new Material[1];
				}
				sharedMaterials[0] = value;
			}
		}

		// As in the engine, reading material(s) gives this renderer its own copies of the shared ones.
		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0)
				{
					sharedMaterials = new Material[] { new Material() };
				}
				Own(0);
				return sharedMaterials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < sharedMaterials.Length; i++)
				{
					Own(i);
				}
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		void Own(int i)
		{
			Material m = sharedMaterials[i];
			if (m != null && m.owner != this)
			{
				Material copy = new Material(m);
				copy.name = m.name + " (Instance)";
				copy.owner = this;
				sharedMaterials[i] = copy;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float[] layerCullDistances = new float[32];

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		// Half the view's height at that distance (perspective) or in world units (orthographic).
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
		}

		// Pixels from the bottom left of the screen; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			float w = h * aspect;
			Rect p = pixelRect;
			if (h == 0f)
			{
				return new Vector3(p.x + p.width * 0.5f, p.y + p.height * 0.5f, local.z);
			}
			return new Vector3(p.x + (local.x / w + 1f) * 0.5f * p.width, p.y + (local.y / h + 1f) * 0.5f * p.height, local.z);
		}
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class AudioClip : Object
	{
		// A blank placeholder: only its length is known (set by whoever makes the clip).
		public float length = 1f;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	// Plays nothing; isPlaying is true from Play() until clip.length seconds of game time have
	// passed (with a loop or no clip, until Stop). PlayOneShot leaves it untouched.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		bool paused;
		float startTime;

		public bool isPlaying
		{
			get { return playing && !paused && (loop || clip == null || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			paused = false;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				paused = true;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	// The time of a state is worked out from Time.time when read, so no per-frame update is needed.
	public class AnimationState
	{
		float baseTime;
		float stamp;
		float speedValue = 1f;
		bool on;

		internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode)
		{
			this.name = name;
			this.clip = clip;
			length = clip != null ? clip.length : 1f;
			this.wrapMode = wrapMode;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float length { get; internal set; }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }

		public float speed
		{
			get { return speedValue; }
			set
			{
				Rebase();
				speedValue = value;
			}
		}

		public float time
		{
			get { return on ? baseTime + (Time.time - stamp) * speedValue : baseTime; }
			set
			{
				baseTime = value;
				stamp = Time.time;
			}
		}

		void Rebase()
		{
			baseTime = time;
			stamp = Time.time;
		}

		bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

		internal bool Ended()
		{
			return !Loops && (speedValue > 0f ? time >= length : speedValue < 0f && time <= 0f);
		}

		// The Time.time at which a playing state reaches its end (MaxValue if it never does).
		internal float EndTime()
		{
			if (Loops || speedValue == 0f)
			{
				return float.MaxValue;
			}
			return stamp + ((speedValue > 0f ? length : 0f) - baseTime) / speedValue;
		}

		internal void Start(float at)
		{
			on = true;
			weight = 1f;
			baseTime = speedValue < 0f ? length : 0f;
			stamp = at;
		}

		internal void Halt()
		{
			on = false;
			baseTime = 0f;
		}

		internal bool Running { get { return on && !Ended(); } }
	}

	// Legacy animation: Play/CrossFade start a state by name, a queued state starts when the
	// current one ends; a name with no clip gets a state of 1 s.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		[SerializeField]
		AnimationClip[] m_Animations = new AnimationClip[0];
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Queue<AnimationState> queue = new Queue<AnimationState>();
		[NonSerialized]
		AnimationState current;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
				{
					AnimationClip c = GetClip(name);
					s = new AnimationState(name, c, c != null ? c.wrapMode : WrapMode.Default);
					states[name] = s;
				}
				return s;
			}
		}

		public AnimationClip GetClip(string name)
		{
			foreach (AnimationClip c in m_Animations)
			{
				if (c != null && c.name == name)
				{
					return c;
				}
			}
			return clip != null && clip.name == name ? clip : null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationClip named = new AnimationClip();
			named.name = newName;
			named.length = clip.length;
			named.wrapMode = clip.wrapMode;
			List<AnimationClip> clips = new List<AnimationClip>(m_Animations);
			clips.RemoveAll(c => c != null && c.name == newName);
			clips.Add(named);
			m_Animations = clips.ToArray();
			if (states.TryGetValue(newName, out AnimationState s))
			{
				s.length = named.length;
			}
		}

		// Starts queued states whose turn came while nobody looked.
		internal void Resolve()
		{
			while (current != null && queue.Count > 0 && current.Ended())
			{
				float at = current.EndTime();
				current.Halt();
				current = queue.Dequeue();
				current.Start(at);
			}
		}

		/// <summary>
		/// Always returns true and, for a name with no clip, plays a 1 s state. Unity returns false
		/// and plays nothing when the clip does not exist.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			StopAll();
			s.Start(Time.time);
			current = s;
			return true;
		}

		// No blending here: the target takes over at once, keeping its time if it is already running.
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Resolve();
			AnimationState s = this[animation];
			if (s == current && s.Running)
			{
				queue.Clear();
				return;
			}
			Play(animation);
		}

		/// <summary>
		/// The fade length is ignored and nothing blends. The named state is queued just as
		/// PlayQueued does.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
		{
			return PlayQueued(animation);
		}

		/// <summary>
		/// Returns and queues the named state itself. Unity queues and returns a separate copy of
		/// the state instead.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			Resolve();
			AnimationState s = this[animation];
			if (current == null || !current.Running)
			{
				Play(animation);
			}
			else
			{
				queue.Enqueue(s);
			}
			return s;
		}

		public void Stop()
		{
			StopAll();
			current = null;
		}

		void StopAll()
		{
			queue.Clear();
			foreach (AnimationState s in states.Values)
			{
				s.Halt();
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 50f;
		public int particleCount;

		/// <summary>
		/// Always adds minEmission, rounded, and the count never falls. Unity's legacy emitter adds
		/// a random number between minEmission and maxEmission, and its particles die off over
		/// time.
		/// </summary>
		public void Emit() { particleCount += Mathf.RoundToInt(minEmission); }
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	// Plays nothing; isPlaying is true from Play() until Stop(), or until duration passes when not looping.
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool loop = true;
		public float duration = 5f;
		bool playing;
		float startTime;

		/// <summary>
		/// A non-looping system stops counting as playing once duration passes. In Unity it stays
		/// playing until its last particles have died.
		/// </summary>
		public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Family(withChildren))
			{
				p.playing = true;
				p.startTime = Time.time;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Family(withChildren))
			{
				p.playing = false;
			}
		}

		IEnumerable<ParticleSystem> Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text ?? string.Empty;
		}

		public string text { get { return content; } }
		public override string ToString() { return content; }
	}
}
