// Stand-in for the Unity engine's look and sound: renderers, materials, shaders, lights, the
// immediate-mode GUI, legacy animation, particle systems and audio. Nothing is drawn or heard; what
// a frame drew is listed in GUI.drawn and what played in AudioSource.played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Components and assets keep their state in plain fields, lists and dictionaries. GUI calls
	/// append strings to GUI.drawn and sounds append to AudioSource.played. Animation time moves
	/// only when AdvanceAll runs each frame. Renderer, Animation, ParticleSystem and AudioSource
	/// override ResetCopy so that a copied component gets its own materials, states, hit list or
	/// playback state.
	/// </summary>
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool own;

		public bool enabled { get; set; } = true;
		/// <summary>
		/// isVisible here only checks that the renderer is enabled and active in the hierarchy,
		/// unlike Unity, where it also requires some camera to see the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// These bounds are a box at the transform's position, sized by its lossy scale, unlike
		/// Unity, which bounds the renderer's mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; own = false; }
		}
		public Material[] sharedMaterials {
			get { return (Material[])mats.Clone(); }
			set { mats = (Material[])value.Clone(); own = false; }
		}
		// The first read gives this renderer its own copies; sharedMaterial then returns the copy.
		public Material material {
			get { Own(); return mats[0]; }
			set { mats = new[] { value }; own = true; }
		}
		public Material[] materials {
			get { Own(); return (Material[])mats.Clone(); }
			set { mats = (Material[])value.Clone(); own = true; }
		}

		void Own() {
			if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
			if (own) return;
			mats = mats.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
			own = true;
		}
		internal override void ResetCopy() {
			if (own) mats = mats.Select(m => m == null ? null : new Material(m)).ToArray();
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		Shader(string name) { this.name = name; }
		public static Shader Find(string name) {
			// Any name yields a shader here, created and cached on first use, unlike Unity, where
			// Shader.Find returns null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader(name);
			return s;
		}
		public static int PropertyToID(string name) {
			if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader) {
			this.shader = shader;
			name = "";
			colors[Shader.PropertyToID("_Color")] = Color.white;
		}
		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			colors = new Dictionary<int, Color>(source.colors);
			floats = new Dictionary<int, float>(source.floats);
			textures = new Dictionary<int, Texture>(source.textures);
			offsets = new Dictionary<int, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture {
			get { textures.TryGetValue(Shader.PropertyToID("_MainTex"), out Texture t); return t; }
			set { textures[Shader.PropertyToID("_MainTex")] = value; }
		}
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int id) { colors.TryGetValue(id, out Color c); return c; }
		public void SetColor(string name, Color c) { SetColor(Shader.PropertyToID(name), c); }
		public void SetColor(int id, Color c) { colors[id] = c; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int id) { floats.TryGetValue(id, out float f); return f; }
		public void SetFloat(string name, float f) { SetFloat(Shader.PropertyToID(name), f); }
		public void SetFloat(int id, float f) { floats[id] = f; }
		public Vector2 GetTextureOffset(string name) { offsets.TryGetValue(Shader.PropertyToID(name), out Vector2 o); return o; }
		public void SetTextureOffset(string name, Vector2 offset) { offsets[Shader.PropertyToID(name)] = offset; }

		// A property exists once it was set (and _Color from the start).
		public bool HasProperty(string name) {
			int id = Shader.PropertyToID(name);
			return colors.ContainsKey(id) || floats.ContainsKey(id) || textures.ContainsKey(id) || offsets.ContainsKey(id);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class GUIStyle
	{
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUIContent
	{
		public string text = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class Event
	{
		/// <summary>The event of the GUI pass; null outside it.</summary>
		public static Event current { get; private set; }
		public KeyCode keyCode;

		internal static void Begin() { current = new Event { keyCode = Input.keyThisFrame }; }
		internal static void End() { current = null; }
	}

	public static class GUI
	{
		/// <summary>What this frame's OnGUI pass drew: "texture name (x,y,w,h)", "label text", "button (x,y,w,h)", "textfield text".</summary>
		public static readonly List<string> drawn = new List<string>();
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void Begin() {
			drawn.Clear();
			matrix = Matrix4x4.identity;
			Event.Begin();
		}
		internal static void End() { Event.End(); }

		static string Show(Rect r) {
			return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", r.x, r.y, r.width, r.height);
		}

		public static void DrawTexture(Rect position, Texture image) {
			if (image == null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
			drawn.Add("texture " + image.name + " " + Show(position));
		}
		public static void Label(Rect position, string text) { drawn.Add("label " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("label " + text); }

		// True when a press of this frame, taken into GUI space, falls in the rect.
		public static bool Button(Rect position, GUIContent content, GUIStyle style) {
			drawn.Add("button " + Show(position));
			Matrix4x4 toGUI = matrix.inverse;
			foreach (Vector2 p in Input.pressesThisFrame)
				if (position.Contains(toGUI.MultiplyPoint3x4(new Vector3(p.x, Screen.height - p.y, 0f)))) return true;
			return false;
		}

		// The phone's keyboard does the typing, so the text comes back unchanged.
		public static string TextField(Rect position, string text, GUIStyle style) {
			drawn.Add("textfield " + text);
			return text;
		}
		/// <summary>
		/// Both calls do nothing in this stub, unlike Unity, which names the next control and moves
		/// keyboard focus to a named control.
		/// </summary>
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; private set; }

		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip.length; } }
		public float speed = 1f;
		public float time;
		public bool enabled;
		public float normalizedTime {
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		/// <summary>Gives the animation a state; the first clip added also becomes the default clip.</summary>
		public void AddClip(AnimationClip c, string newName) {
			states.Add(new AnimationState { name = newName, clip = c });
			if (clip == null) clip = c;
		}

		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() {
			AnimationState s = states.FirstOrDefault(x => x.clip == clip);
			return s != null && Play(s.name);
		}
		// Stops the other states; a stopped state at its end in its direction starts over.
		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState other in states) if (other != s) { other.enabled = false; other.time = 0f; }
			if (!s.enabled) {
				if (s.speed >= 0f && s.time >= s.length) s.time = 0f;
				else if (s.speed < 0f && s.time <= 0f) s.time = s.length;
			}
			s.enabled = true;
			return true;
		}
		public void Stop() {
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
		}

		internal override void ResetCopy() {
			states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, time = s.time, enabled = s.enabled }).ToList();
		}

		// Each frame after Update: playing states of active animations move by speed * deltaTime.
		internal static void AdvanceAll() {
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Animation a in go.components.OfType<Animation>().ToArray())
						if (a.enabled) a.Advance(Time.deltaTime);
		}

		void Advance(float dt) {
			foreach (AnimationState s in states.ToArray()) {
				if (!s.enabled) continue;
				float from = s.time, to = from + s.speed * dt;
				bool ended = to >= s.length && s.speed > 0f || to <= 0f && s.speed < 0f;
				s.time = Mathf.Clamp(to, 0f, s.length);
				// Events between the old and new time, and those at the end when it is reached.
				foreach (AnimationEvent e in s.clip.events.ToArray()) {
					bool passed = s.speed > 0f ? from <= e.time && (e.time < to || ended) : s.speed < 0f && e.time <= from && (e.time > to || ended);
					if (passed) gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
				}
				if (ended) s.enabled = false;
			}
		}
	}

	public struct ParticleCollisionEvent
	{
		public Vector3 intersection { get; internal set; }
		public Vector3 velocity { get; internal set; }
		public Collider collider { get; internal set; }
		internal GameObject other;
	}

	public class ParticleSystem : Component
	{
		List<ParticleCollisionEvent> hits = new List<ParticleCollisionEvent>();
		bool playing;
		public float startSize = 1f, startSpeed = 5f, startLifetime = 5f;

		public bool isPlaying { get { return playing; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren) {
			return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.playing = false; }
		// No particles are simulated, so there is nothing to clear.
		public void Clear() { }
		public void Clear(bool withChildren) { }

		// A particle of this system hit a collider (Physics.Step): both objects hear OnParticleCollision.
		internal void Hit(Collider collider, Vector3 point, Vector3 velocity) {
			GameObject other = collider.gameObject;
			hits.Add(new ParticleCollisionEvent { intersection = point, velocity = velocity, collider = collider, other = other });
			try {
				gameObject.Deliver("OnParticleCollision", other);
				other.Deliver("OnParticleCollision", gameObject);
			}
			finally { hits.Clear(); }
		}
		public int GetSafeCollisionEventSize() { return hits.Count; }
		public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) {
			int n = 0;
			foreach (ParticleCollisionEvent e in hits)
				if (n < collisionEvents.Length && e.other == go) collisionEvents[n++] = e;
			return n;
		}

		internal override void ResetCopy() { hits = new List<ParticleCollisionEvent>(); }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>What any source played, in order: "Play name" or "OneShot name".</summary>
		public static readonly List<string> played = new List<string>();

		public AudioClip clip;
		/// <summary>
		/// pitch does not change the clock below, so time and isPlaying advance at normal speed,
		/// unlike Unity, where a higher pitch plays the clip faster.
		/// </summary>
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;

		// The source's own clock is Time.time less the time spent paused.
		bool playing, paused;
		float pausedSince, pausedTotal, startClock, oneShotsEnd;
		float Clock { get { return (paused ? pausedSince : Time.time) - pausedTotal; } }

		public float time {
			get {
				if (!playing || clip == null) return 0f;
				float t = Mathf.Max(0f, Clock - startClock);
				return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length);
			}
			set { startClock = Clock - value; }
		}
		public bool isPlaying {
			get { return !paused && (playing && clip != null && (loop || Clock - startClock < clip.length) || Clock < oneShotsEnd); }
		}

		public void Play() { PlayDelayed(0f); }
		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }
		public void PlayDelayed(float delay) {
			UnPause();
			startClock = Clock + delay;
			playing = true;
			Started("Play ", clip == null ? "" : clip.name, delay);
		}
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) {
			if (c == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
			Started("OneShot ", c.name, 0f);
			oneShotsEnd = Mathf.Max(oneShotsEnd, Clock + c.length);
		}
		// The phone would be heard: each sound is printed as it starts.
		static void Started(string how, string name, float delay) {
			played.Add(how + name);
			Console.WriteLine("sound: " + name + (delay > 0f ? " in " + delay.ToString("0.##", CultureInfo.InvariantCulture) + " s" : ""));
		}
		public void Stop() {
			UnPause();
			playing = false;
			oneShotsEnd = Clock;
		}
		public void Pause() {
			if (paused) return;
			paused = true;
			pausedSince = Time.time;
		}
		public void UnPause() {
			if (!paused) return;
			paused = false;
			pausedTotal += Time.time - pausedSince;
		}

		internal override void ResetCopy() { playing = paused = false; pausedTotal = oneShotsEnd = 0f; }
	}
}
