// Stand-in for the Unity engine's device side on an Android phone: input, screen, system info,
// vibration, the on-screen keyboard, the Java bridge (external storage only), PlayerPrefs in a file,
// Resources from the game's Resources folder, WWW over HTTP or files, and textures with a real PNG
// encoder. Input is fed per frame through Engine's methods below.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>A touch of the coming frame, at a screen point (origin bottom-left).</summary>
		public static void Touch(float x, float y, TouchPhase phase, int fingerId = 0) {
			Vector2 p = new Vector2(x, y);
			Touch last = Input.touchList.Concat(Input.lastTouches).FirstOrDefault(t => t.fingerId == fingerId);
			Input.touchList.Add(new Touch { position = p, phase = phase, fingerId = fingerId, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : p - last.position });
			if (phase == TouchPhase.Began) Input.pressesThisFrame.Add(p);
		}
		/// <summary>The mouse of the coming frame: where it is and whether the left button is held.</summary>
		public static void Mouse(float x, float y, bool held) {
			Input.mousePosition = new Vector3(x, y, 0);
			if (held && !Input.mouseHeld) Input.pressesThisFrame.Add(new Vector2(x, y));
			Input.mouseHeld = held;
		}
		/// <summary>A key pressed in the coming frame.</summary>
		public static void Key(KeyCode key) { Input.keyThisFrame = key; }
		/// <summary>Text typed on the open on-screen keyboard; done closes it.</summary>
		public static void Type(string text, bool done = false) {
			TouchScreenKeyboard k = TouchScreenKeyboard.open;
			if (k == null) return;
			k.text += text;
			k.done = done;
		}

		static partial void ClearInput() {
			Input.lastTouches = Input.touchList.ToArray();
			Input.touchList.Clear();
			Input.pressesThisFrame.Clear();
			Input.keyThisFrame = KeyCode.None;
			Input.mouseWasHeld = Input.mouseHeld;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Return = 13, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static Touch[] lastTouches = new Touch[0];
		internal static readonly List<Vector2> pressesThisFrame = new List<Vector2>();
		internal static KeyCode keyThisFrame;
		internal static bool mouseHeld, mouseWasHeld;

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is ever held in this stub, so buttons 1 and 2 always give false, unlike
		/// Unity, which reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }
		/// <summary>
		/// GetKey is true only in the frame a key was fed through Engine.Key, and for one key at a
		/// time, unlike Unity, where it stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return key != KeyCode.None && keyThisFrame == key; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size here is a fixed default that code may set, unlike Unity, whose
		/// Screen.width and height are read-only and report the real display.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 440f;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed model name, where Unity reports the real device's model.
		/// </summary>
		public static string deviceModel { get { return "Stand-in Phone"; } }
		public static string operatingSystem { get; set; } = "Android OS 4.4.2 / API-19";
	}

	public static class Handheld
	{
		public static int vibrations;
		/// <summary>
		/// Counts and prints instead of vibrating a device.
		/// </summary>
		public static void Vibrate() { vibrations++; Console.WriteLine("phone: vibrate"); }
	}

	public enum TouchScreenKeyboardType { Default }

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;
		public string text;
		public bool done;
		/// <summary>
		/// The keyboard type, autocorrection and multiline arguments are ignored here.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline) {
			Console.WriteLine("phone: keyboard opened");
			return open = new TouchScreenKeyboard { text = text };
		}
	}

	public class AndroidJavaObject
	{
		internal string value;
		/// <summary>
		/// The method name is ignored and the stored string is returned, unlike Unity, which calls
		/// that Java method.
		/// </summary>
		public T Call<T>(string methodName) { return (T)(object)value; }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>The phone's external storage folder on this machine (settable).</summary>
		public static string externalStorage = Path.Combine(Path.GetTempPath(), "disasters-ar", "sdcard");
		/// <summary>
		/// The class name is ignored, so every instance behaves as one that gives external storage.
		/// </summary>
		public AndroidJavaClass(string className) { }
		public T CallStatic<T>(string methodName) {
			Directory.CreateDirectory(externalStorage);
			return (T)(object)new AndroidJavaObject { value = externalStorage };
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return values;
			}
		}
		/// <summary>
		/// Every change is written to the file at once, unlike Unity, which writes on Save or when
		/// the application quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		/// <summary>
		/// Tabs and newlines become spaces here, unlike Unity, which stores the string as given.
		/// </summary>
		public static void SetString(string key, string value) { Set(key, value.Replace('\t', ' ').Replace('\n', ' ')); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static int GetInt(string key) { return int.TryParse(Get(key), out int v) ? v : 0; }
		public static float GetFloat(string key) {
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : 0f;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>The game's Resources folder, copied beside the build.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		// A texture from <path>.png, a text from <path>.txt, a component from a placeholder <path>.asset
		// held by an object of that name outside the scene; null when absent.
		public static Object Load(string path, Type systemTypeInstance) {
			string file = Path.Combine(folder, path);
			string name = Path.GetFileName(path);
			if (systemTypeInstance == typeof(Texture2D) && File.Exists(file + ".png"))
				return Texture2D.FromPng(File.ReadAllBytes(file + ".png"), name);
			if (systemTypeInstance == typeof(TextAsset) && File.Exists(file + ".txt"))
				return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			if (typeof(Component).IsAssignableFrom(systemTypeInstance) && File.Exists(file + ".asset"))
				return Engine.Prefab(() => new GameObject(name)).AddComponent(systemTypeInstance);
			return null;
		}
	}

	public class WWW
	{
		readonly Task<(byte[] bytes, string error)> request;

		public WWW(string url) {
			request = url.StartsWith("http://") || url.StartsWith("https://") ? Get(url) : Task.Run(() => ReadFile(url));
		}

		static (byte[], string) ReadFile(string url) {
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			return File.Exists(path) ? (File.ReadAllBytes(path), null) : (new byte[0], "Couldn't open file " + path);
		}

		// Follows the http_proxy setting, so the scripts' fixed addresses reach the web stand-in here.
		static async Task<(byte[], string)> Get(string url) {
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
			if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
			try {
				using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) }) {
					HttpResponseMessage response = await client.GetAsync(url);
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e) { return (new byte[0], e.GetBaseException().Message); }
		}

		// The stand-in waits for the answer when asked whether it is done or failed, so frames stay in step with it.
		public bool isDone { get { return request.Wait(TimeSpan.FromSeconds(15)); } }
		public string error { get { return isDone ? request.Result.error : null; } }
		public byte[] bytes { get { return isDone ? request.Result.bytes : new byte[0]; } }
		public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(request.Result.bytes) : ""; } }
		public Texture2D texture { get { return Texture2D.FromPng(bytes, "www"); } }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { ARGB32, RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>
		/// Only the width and height are read from the PNG header and no pixels are decoded, unlike
		/// Unity, which loads the image's pixels.
		/// </summary>
		internal static Texture2D FromPng(byte[] png, string name) {
			bool ok = png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G';
			int Read(int at) { return png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3]; }
			return new Texture2D(ok ? Read(16) : 8, ok ? Read(20) : 8) { name = name };
		}

		// The screen of the stand-in is blank, so there is nothing to copy.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A real PNG of the texture's size, all white.</summary>
		public byte[] EncodeToPNG() {
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				byte[] row = Enumerable.Repeat((byte)255, 1 + width * 3).ToArray();
				row[0] = 0;
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width,
				(byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 2, 0, 0, 0 });
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data) {
			byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
			byte[] len = BitConverter.GetBytes(data.Length).Reverse().ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Concat(data)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			crc ^= 0xFFFFFFFF;
			s.Write(len); s.Write(head); s.Write(data);
			s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		}
	}
}
