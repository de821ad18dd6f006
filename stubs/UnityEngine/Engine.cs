// Stand-in for the Unity engine's player loop, scenes, time, application and log. The static class
// Engine is the stand-in's own surface: the example and the tests register scene builders, load a
// scene, feed input and advance frames with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool loading, buildingPrefab;
		internal static int frame;
		static string pendingScene;
		static float fixedClock;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Everything logged, in order ("log: ", "warning: " or "error: " before each line).</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>Frames run in step with real time, as on the phone: a frame takes at least its length.</summary>
		public static bool realTime;
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		static double due;
		/// <summary>Each frame after physics: the physics step of the stand-in (Physics.cs).</summary>
		internal static Action<float> physicsStep = Physics.Step;
		static partial void ClearInput();
		internal static Action beginGUI = GUI.Begin, endGUI = GUI.End;
		/// <summary>Each frame after Update and its coroutines: legacy animations advance (Looks.cs).</summary>
		internal static Action animate = Animation.AdvanceAll;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>The components of a type on the scene's active objects.</summary>
		public static T[] FindAll<T>() { return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray(); }

		/// <summary>Builds a prefab: objects made inside build are kept out of the scene until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build) {
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = false; }
		}

		/// <summary>Starts afresh: no objects, time at zero.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) go.DestroyNow();
			objects.Clear(); pendingDestroy.Clear(); Log.Clear();
			pendingScene = null; quit = false; frame = 0; fixedClock = 0;
			Time.time = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.deltaTime = 0;
			Application.loadedLevelName = null;
			ClearInput();
		}

		/// <summary>Loads a scene at once, as the engine loads the first scene.</summary>
		public static void LoadScene(string name) { pendingScene = name; LoadPending(); }

		static void LoadPending() {
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad) go.DestroyNow();
			Application.loadedLevelName = name;
			int first = objects.Count;
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray()) go.Awaken();
		}
		internal static AsyncOperation RequestLoad(string name) {
			pendingScene = name;
			return new AsyncOperation();
		}

		/// <summary>Runs frames of the given length for the given seconds.</summary>
		public static void Run(float seconds, float frameLength = 1f / 30f) {
			for (float t = 0; t < seconds - 1e-4f && !quit; t += frameLength) Step(frameLength);
		}

		/// <summary>One frame: Start, FixedUpdate with physics, Update, coroutines, LateUpdate, OnGUI, destroys, scene load.</summary>
		public static void Step(float seconds = 1f / 30f) {
			double start = clock.Elapsed.TotalSeconds;
			frame++;
			Time.realtimeSinceStartup += seconds;
			float dt = seconds * Time.timeScale;
			Each(b => { b.started = true; Call(b, "Start"); }, true);
			fixedClock += dt;
			while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0) {
				fixedClock -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each(b => Call(b, "FixedUpdate"));
				physicsStep(Time.fixedDeltaTime);
			}
			Time.time += dt;
			Time.deltaTime = dt;
			Time.smoothDeltaTime = dt;
			Each(b => Call(b, "Update"));
			Coroutines(false);
			animate();
			Each(b => Call(b, "LateUpdate"));
			beginGUI();
			Each(b => Call(b, "OnGUI"));
			endGUI();
			Coroutines(true);
			ClearInput();
			foreach (Object o in pendingDestroy.ToArray()) o.DestroyNow();
			pendingDestroy.Clear();
			if (pendingScene != null) LoadPending();
			if (!realTime) return;
			due = Math.Max(due, start) + seconds;
			double ahead = due - clock.Elapsed.TotalSeconds;
			if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
		}

		// Calls each enabled behaviour of the active objects; only Start reaches those not started yet.
		static void Each(Action<MonoBehaviour> call, bool start = false) {
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
					if (b.enabledNow && !b.destroyed && go.activeInHierarchy && b.started != start) call(b);
		}

		static void Coroutines(bool endOfFrame) {
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
					foreach (Coroutine c in b.routines.ToArray())
						if (!c.done && c.endOfFrame == endOfFrame && c.ready()) c.Resume();
		}

		internal static MethodInfo FindMethod(Type type, string name, object value) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) {
						ParameterInfo[] p = m.GetParameters();
						if (p.Length == 0 || (p.Length == 1 && value != GameObject.NoArgument && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))))
							return m;
					}
			return null;
		}

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static void Call(Component c, string name) {
			if (!(c is MonoBehaviour)) return;
			if (!messages.TryGetValue((c.GetType(), name), out MethodInfo m))
				messages[(c.GetType(), name)] = m = FindMethod(c.GetType(), name, GameObject.NoArgument);
			if (m == null) return;
			object result;
			try { result = m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
			if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		static string dataPath = Path.Combine(Path.GetTempPath(), "disasters-ar", "files");
		/// <summary>The phone's app folder on this machine (settable); it exists, as on the phone.</summary>
		// The phone's /sdcard is a link to /mnt/sdcard; made here when this machine lets it be.
		static Application() {
			try {
				if (!Directory.Exists("/sdcard")) {
					Directory.CreateDirectory("/mnt/sdcard");
					Directory.CreateSymbolicLink("/sdcard", "/mnt/sdcard");
				}
			}
			catch (Exception e) { Debug.LogWarning("no /sdcard on this machine: " + e.Message); }
		}
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } set { dataPath = value; } }
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) {
			AsyncOperation op = Engine.RequestLoad(name);
			op.isDone = true;
			return op;
		}
		public static void Quit() {
			foreach (GameObject go in Engine.objects.ToArray())
				foreach (Component c in go.components.ToArray()) Engine.Call(c, "OnApplicationQuit");
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
		public static void CaptureScreenshot(string filename) {
			Directory.CreateDirectory(persistentDataPath);
			Texture2D shot = new Texture2D(Screen.width, Screen.height);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), shot.EncodeToPNG());
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Debug
	{
		static void Write(string kind, object message) {
			string line = kind + message;
			Engine.Log.Add(line);
			Console.WriteLine(line);
		}
		public static void Log(object message) { Write("log: ", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }
		public static void LogException(Exception e) { Write("error: ", e); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class ImageEffectTransformsToLDR : Attribute { }
	public sealed class SerializeField : Attribute { }
}
