// The scenes the scripts load by name, built as the engine would load them: the game's own
// components with the fields a scene sets, and blank placeholder art. Each scene's builder is in its
// own file; this one registers them and holds what they share.
using System;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		public static void Register() {
			Engine.RegisterScene("permission", PermissionScene);
			Engine.RegisterScene("dtm", DtmScene);
			Engine.RegisterScene("country", CountryScene);
			Engine.RegisterScene("menu", MenuScene);
			Engine.RegisterScene("switcher", SwitcherScene);
			Engine.RegisterScene("loader", LoaderScene);
			Engine.RegisterScene("tornado", TornadoScene);
			Engine.RegisterScene("earthquake", EarthquakeScene);
			Engine.RegisterScene("volcano", VolcanoScene);
			Engine.RegisterScene("restless", RestlessScene);
		}

		/// <summary>The marker of the scene, by its object's name or its trackable name.</summary>
		public static Vuforia.TrackableBehaviour Marker(string name) {
			return Engine.FindAll<Vuforia.TrackableBehaviour>().FirstOrDefault(t => t.name == name || t.TrackableName == name);
		}

		/// <summary>Prints what the player sees now: labels, sprites and what the GUI drew.</summary>
		public static void Look() {
			foreach (UILabel l in Engine.FindAll<UILabel>()) Console.WriteLine("label " + l.name + ": " + l.text);
			foreach (UISprite s in Engine.FindAll<UISprite>()) Console.WriteLine("sprite " + s.name + ": " + s.spriteName);
			foreach (string d in GUI.drawn) Console.WriteLine("gui " + d);
			foreach (ParticleSystem p in Engine.FindAll<ParticleSystem>()) Console.WriteLine("particles " + p.name + (p.isPlaying ? ": playing" : ""));
			foreach (Animation a in Engine.FindAll<Animation>()) if (a.isPlaying) Console.WriteLine("animation " + a.name);
			foreach (Rigidbody r in Engine.FindAll<Rigidbody>())
				if (!r.isKinematic) Console.WriteLine("body " + r.name + " at " + r.transform.position + " moving " + r.velocity + (r.GetComponent<Renderer>() is Renderer v && !v.enabled ? ", hidden" : ""));
		}

		static GameObject Obj(string name, Transform parent = null) { return Obj(name, Vector3.zero, parent); }
		static GameObject Obj(string name, Vector3 position, Transform parent = null) {
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = position;
			return go;
		}

		/// <summary>Adds a component and sets its fields before it wakes, as a scene's saved fields are.</summary>
		static T Add<T>(GameObject go, Action<T> set = null) where T : Component {
			T c = go.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		/// <summary>A solid box: a box collider and a renderer with its own placeholder material.</summary>
		static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent = null) {
			GameObject go = Obj(name, position, parent);
			go.transform.localScale = size;
			go.AddComponent<BoxCollider>();
			Add<Renderer>(go, r => r.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name });
			return go;
		}

		static Camera Cam(string name, string tag, Vector3 position, bool orthographic = false) {
			GameObject go = Obj(name, position);
			go.tag = tag;
			Add<AudioSource>(go);
			return Add<Camera>(go, c => c.orthographic = orthographic);
		}

		static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
		static Texture2D Art(string name) { return new Texture2D(4, 4) { name = name }; }

		static T Tween<T>(GameObject go, float duration = 0.5f) where T : UITweener {
			return Add<T>(go, t => { t.duration = duration; t.enabled = false; });
		}

		/// <summary>What every AR scene holds: the AR camera, the NGUI cameras, the fader, the snapshot with
		/// its share buttons and the settings bar. Returns the settings bar.</summary>
		static GameObject ArBase() {
			Cam("ARCamera", "MainCamera", new Vector3(0, 10, -10)).transform.LookAt(Vector3.zero);
			Cam("UICamera", "NGUICamera", new Vector3(0, 0, -1000), true);
			Cam("UICamera2", "NGUICamera2", new Vector3(0, 0, -2000), true);
			GameObject fader = Obj("fader");
			Add<UISprite>(fader);
			Add<TweenAlpha>(fader, t => { t.from = 1; t.to = 0; t.duration = 0.5f; });
			GameObject snap = Obj("snapshot");
			snap.tag = "snapshot";
			Add<Renderer>(snap);
			Add<snapShotLoader>(snap, s => {
				s.backShareTween = Slide("backShare", snap.transform);
				s.diskTween = Slide("disk", snap.transform);
				s.emailTween = Slide("email", snap.transform);
				s.closeTween = Slide("close", snap.transform);
			});
			GameObject bar = Obj("settingsBar");
			Add<settingsBarController>(bar, s => s.emailTitle = "Snapshot");
			return bar;
		}

		static GameObject Slide(string name, Transform parent) {
			GameObject go = Obj(name, new Vector3(0, -400, 0), parent);
			TweenPosition t = Tween<TweenPosition>(go);
			t.from = new Vector3(0, -400, 0);
			return go;
		}
	}
}
