// What every test shares: a fresh engine with the example's scenes, a phone folder of its own, and
// the input lines of the example.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string phone = Path.Combine(Path.GetTempPath(), "disasters-test-" + Guid.NewGuid().ToString("N"));
	WebStub.Server web;

	protected GameTest() {
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(phone, "files");
		Application.systemLanguage = SystemLanguage.English;
		AndroidJavaClass.externalStorage = Path.Combine(phone, "sdcard");
		Prime31.EtceteraAndroid.galleryFolder = Path.Combine(phone, "gallery");
		Prime31.EtceteraAndroid.shown.Clear();
		AudioSource.played.Clear();
		AudioLogic.UnPauseAllAudio();
		Screen.width = 1080;
		Screen.height = 1920;
		Environment.SetEnvironmentVariable("http_proxy", null);
		Scenes.Register();
	}

	/// <summary>Loads a scene as the engine does and runs its first frame.</summary>
	protected static void Load(string scene) {
		Engine.LoadScene(scene);
		Engine.Step();
	}

	/// <summary>Typed input lines, as the example reads them.</summary>
	protected static void Input(params string[] lines) {
		foreach (string line in lines) Program.Command(line.Split(' '));
	}

	/// <summary>The web stand-in on a free loopback port, reached through http_proxy.</summary>
	protected WebStub.Server Web(string ranges = null) {
		web = WebStub.Server.Start(0, ranges ?? Path.Combine(AppContext.BaseDirectory, "ranges.txt"), "YOUR_SECRET_KEY", Path.Combine(phone, "sessions.txt"));
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + web.Port);
		return web;
	}

	protected static bool Logged(string text) { return Engine.Log.Exists(l => l.Contains(text)); }

	public void Dispose() {
		web?.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
		Engine.Reset();
		if (Directory.Exists(phone)) Directory.Delete(phone, true);
	}
}
