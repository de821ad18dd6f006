// The earthquake, volcano and restless planet scenes: the tap game, its effects, the volcano, the views,
// the facts, pinch zoom and the timed marker hide.
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class EarthTests : GameTest
{
	static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// Each grade appears in Engine.Log as a line such as "log: 2 Degree", so the tests compare
	/// whole entries ending in " Degree".
	/// </summary>
	static string[] Grades() { return Engine.Log.Where(l => l.EndsWith(" Degree")).ToArray(); }
	/// <summary>
	/// Sends the same press as one Input call with n entries. For example, Taps(40) makes forty
	/// taps in a row.
	/// </summary>
	static void Taps(int n) { Input(Enumerable.Repeat("press earthquakeGame addValueToEarthquake tapButton", n).ToArray()); }

	// The scene loaded and its marker in view (content hides and time stops until then).
	static void Tracked(string scene) {
		Load(scene);
		Input("marker " + scene + " found");
	}

	[Fact]
	public void EarthquakeTapGame() {
		Tracked("earthquake");
		TweenPosition back = Get<TweenPosition>("startButton");
		Input("press earthquakeGame startGame startButton", "wait 5");
		// Five seconds into the round, the timer's fill is expected to be about half, within 0.45
		// to 0.55.
		Assert.InRange(Get<UISprite>("timerValue").fillAmount, 0.45f, 0.55f);
		Taps(40);
		// Forty taps are expected to leave the value between 30 and 40.
		Assert.InRange(Get<MainController>("earthquakeGame").earthquakeValue, 30f, 40f);
		// The start button's tween is checked at both ends: 0 while the round runs and 1 once it
		// has ended.
		Assert.Equal(0f, back.tweenFactor);
		Input("wait 4.5");
		Assert.Equal(new[] { "log: 2 Degree" }, Grades());
		Assert.Equal(1f, back.tweenFactor);
		// The value carries over: a second round ends above 100.
		Engine.Log.Clear();
		// The value is not reset here, so the 140 further taps add to what the first round left.
		Input("press earthquakeGame startGame startButton");
		Taps(140);
		Input("wait 5.5");
		Assert.Equal(new[] { "log: 10 Degree" }, Grades());
		Assert.True(Get<MainController>("earthquakeGame").earthquakeValue >= 100f);
	}

	[Fact]
	public void EarthquakeEffects() {
		Tracked("earthquake");
		Input("press earthquakeGame startGame startButton");
		Taps(135);
		// The waits add up. The grade is checked at 5.6 s, then the glass effects at 7.2 s, dust
		// and smoke at 8.9 s, and the implosion's end at 12.9 s.
		Input("wait 5.6");
		Assert.Equal(new[] { "log: 9 Degree" }, Grades());
		Input("wait 1.6");
		Assert.True(Get<TweenAlpha>("glassCenter").tweenFactor > 0f);
		Assert.Equal(new[] { "Play glassCrash1", "Play glassCrash2", "Play glassCrash3" }, AudioSource.played.Where(p => p.Contains("glass")));
		Input("wait 1.7");
		Assert.NotNull(GameObject.Find("dust3"));
		Assert.True(Get<ParticleSystem>("smoke3").isPlaying);
		Assert.True(Get<ParticleSystem>("DustStorm").isPlaying);
		Input("wait 4");
		Assert.True(Logged("EndImplosion"));
		Assert.False(Get<ParticleSystem>("DustStorm").isPlaying);
	}

	[Fact]
	public void Volcano() {
		Tracked("volcano");
		// The vibration count is read first, so the assertion below checks that the eruption adds
		// exactly one.
		int shakes = Handheld.vibrations;
		// The test keeps this material and reads _RevealSize from it later, so it expects the
		// reveal to change on this same material.
		Material flow = Get<Renderer>("volcanoFullFlow").sharedMaterial;
		GameObject rock = GameObject.Find("rock2");
		Input("press volcanoController StartVolcano eruptButton", "wait 1");
		Assert.InRange(flow.GetFloat("_RevealSize"), -0.9f, -0.6f);
		Assert.Contains("OneShot eruption", AudioSource.played);
		Assert.Equal(shakes + 1, Handheld.vibrations);
		Assert.True(Get<ParticleSystem>("startExplosion").isPlaying && Get<ParticleSystem>("startExplosionExtra").isPlaying);
		Assert.True(Get<ParticleEmitter>("mainFire").emit);
		// The rock is expected on layer 14 one second into the eruption and on layer 13 three
		// seconds later.
		Assert.Equal(14, rock.layer);
		Input("wait 3");
		Assert.Equal(13, rock.layer);
		Assert.True(Get<Renderer>("lava").sharedMaterial.mainTextureOffset.x > 0f);
		Assert.True(Get<Renderer>("lavaHalf").sharedMaterial.mainTextureOffset.x < 0f);

		// Each press swaps the full model and the cut-open inside between layers 13 and 14, so a
		// second press restores the first arrangement.
		Input("press volcanoController ShowVolcano volcanoToggle");
		Assert.Equal(13, GameObject.Find("volcanoFullModel").layer);
		Assert.Equal(14, GameObject.Find("volcanoHalfInside").layer);
		Input("press volcanoController ShowVolcano volcanoToggle");
		Assert.Equal(14, GameObject.Find("volcanoFullModel").layer);
		Assert.Equal(13, GameObject.Find("volcanoHalfInside").layer);
	}

	[Fact]
	public void RestlessPlanetViews() {
		Tracked("restless");
		Material flow = Get<Renderer>("plates").sharedMaterial;
		GameObject japan = GameObject.Find("japan"), katrina = GameObject.Find("katrina");
		Input("press restlessController OnPlates platesButton", "wait 1");
		Assert.True(flow.GetFloat("_RevealSize") > 1.4f);
		// In the plates view, both markers are on layer 13 with their colliders disabled.
		Assert.True(japan.layer == 13 && katrina.layer == 13);
		Assert.False(japan.GetComponent<BoxCollider>().enabled || katrina.GetComponent<BoxCollider>().enabled);
		// Each view is expected to put only its own marker on layer 14 with its collider enabled.
		// The tsunami view enables japan and the hurricanes view enables katrina, while the other
		// stays on layer 13 with its collider off.
		Input("press restlessController OnTsunami tsunamiButton", "wait 0.5");
		Assert.Equal(-1f, flow.GetFloat("_RevealSize"));
		Assert.True(japan.layer == 14 && japan.GetComponent<BoxCollider>().enabled);
		Assert.True(katrina.layer == 13 && !katrina.GetComponent<BoxCollider>().enabled);
		Input("press restlessController OnHurricanes hurricanesButton");
		Assert.True(katrina.layer == 14 && katrina.GetComponent<BoxCollider>().enabled);
		Assert.True(japan.layer == 13 && !japan.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void FactsOnTheGlobe() {
		// A German system language is expected to pick the fact sprite ending in _ger.
		Application.systemLanguage = SystemLanguage.German;
		Tracked("restless");
		// A touch on empty space during the fact's wait leaves it and the globe's drag working.
		Input("press restlessController OnTsunami tsunamiButton", "tap 391 1240", "tap 10 10", "wait 1.5");
		Assert.Equal("japan", Get<Renderer>("factPicture").material.mainTexture.name);
		Assert.Equal("Copyright: Press Association Images/AP Photo", Get<UILabel>("credit").text);
		Assert.Equal("japan_ger", Get<UISprite>("factText").spriteName);
		Assert.Equal(new Vector3(0, -450, 0), GameObject.Find("factWindow").transform.localPosition);
		Assert.Contains("OneShot click", AudioSource.played);

		Transform earth = GameObject.Find("earth").transform;
		Quaternion before = earth.rotation;
		// A 300-pixel horizontal drag over half a second must turn the globe.
		Input("down 540 775", "move 840 775 0.5", "up");
		Quaternion dragged = earth.rotation;
		Assert.True(dragged != before);
		// The globe must still be turning 0.3 s after the finger lifts.
		Input("wait 0.3");
		Assert.True(earth.rotation != dragged);
	}

	[Fact]
	public void PinchZoom() {
		Tracked("earthquake");
		Transform model = GameObject.Find("model").transform;
		// The finger gap goes from 300 to 500, a ratio of about 1.67, and the model's x scale is
		// expected between 1.5 and 1.7. Pinching back from 500 to 300 should return it to about 1.
		Input("pinch 300 500 0.5");
		Assert.InRange(model.localScale.x, 1.5f, 1.7f);
		Input("pinch 500 300 0.5");
		Assert.InRange(model.localScale.x, 0.95f, 1.05f);
		// With a uniform scale, a magnitude of 3.5 to 3.7 means about 2.0 to 2.1 per axis, far
		// from the tenfold finger ratio. The magnitude of 0.6 to 0.8 after pinching back means
		// about 0.35 to 0.46 per axis.
		Input("pinch 100 1000 1");
		Assert.InRange(model.localScale.magnitude, 3.5f, 3.7f);
		Input("pinch 1000 100 1");
		Assert.InRange(model.localScale.magnitude, 0.6f, 0.8f);
	}

	[Fact]
	public void GradeBandsMeetAtTheirEdges() {
		Tracked("earthquake");
		MainController game = Get<MainController>("earthquakeGame");
		// The value is set straight into the controller, and the round runs with no taps. A value
		// of 0 must log no grade. The pairs 9/10, 59/60 and 69/70 check both sides of each step,
		// and 90 gives 10.
		foreach ((float value, string grade) in new[] { (0f, null), (9f, "1"), (10f, "2"), (59f, "6"), (60f, "7"), (69f, "7"), (70f, "8"), (90f, "10") }) {
			game.earthquakeValue = value;
			// The log is cleared before each round, so FirstOrDefault sees only this round's
			// grade.
			Engine.Log.Clear();
			Input("press earthquakeGame startGame startButton", "wait 10.5");
			Assert.Equal(grade == null ? null : "log: " + grade + " Degree", Engine.Log.FirstOrDefault(l => l.EndsWith(" Degree")));
		}
	}

	[Fact]
	public void GradesPickTheBuildingsEffects() {
		Tracked("earthquake");
		MainController game = Get<MainController>("earthquakeGame");
		// Sets the value, starts a round with no taps, waits 10 s for it to end, then waits after
		// more seconds for the effects.
		void Round(float value, float after) {
			game.earthquakeValue = value;
			Input("press earthquakeGame startGame startButton", "wait 10", "wait " + after);
		}
		// At 55, no dust, building animation or first smoke is expected.
		Round(55, 3);
		Assert.Null(GameObject.Find("dust1"));
		Assert.False(Get<Animation>("building").isPlaying || Get<ParticleSystem>("smoke1").isPlaying);
		// At 45, the first dust and smoke are expected, but no glass.
		Round(45, 3.5f);
		Assert.NotNull(GameObject.Find("dust1"));
		Assert.True(Get<ParticleSystem>("smoke1").isPlaying && !Get<ParticleSystem>("smoke2").isPlaying);
		Assert.Equal(0f, Get<TweenAlpha>("glassTop").tweenFactor);
		// At 75, the second dust and smoke, the top glass and two glass sounds are expected, but
		// no dust storm. Since the played list is not cleared, it also shows that the earlier
		// rounds played no glass sound.
		Round(75, 2);
		Assert.NotNull(GameObject.Find("dust2"));
		Assert.True(Get<ParticleSystem>("smoke2").isPlaying && !Get<ParticleSystem>("smoke3").isPlaying);
		Assert.True(Get<TweenAlpha>("glassTop").tweenFactor > 0f && Get<TweenAlpha>("glassCenter").tweenFactor == 0f);
		Assert.Equal(new[] { "Play glassCrash1", "Play glassCrash2" }, AudioSource.played.Where(p => p.Contains("glass")));
		Assert.False(Get<ParticleSystem>("DustStorm").isPlaying);
	}

	[Fact]
	public void FactTextFollowsLanguageAndView() {
		Application.systemLanguage = SystemLanguage.Spanish;
		Tracked("restless");
		// With a Spanish system language and no CountryCode stored, this first fact shows no text
		// sprite. The next fact falls back to the sprite ending in _eng.
		Input("press restlessController OnHurricanes hurricanesButton", "tap 391 1240", "wait 1.5");
		Assert.Null(Get<UISprite>("factText").spriteName);
		Input("tap 372 1079", "wait 1.5");
		Assert.Equal("katrina_eng", Get<UISprite>("factText").spriteName);
		// Once CountryCode is ES and the scene is reloaded, a fact is expected to pick the sprite
		// ending in _ES, along with its own credit line.
		PlayerPrefs.SetString("CountryCode", "ES");
		Tracked("restless");
		Input("press restlessController OnHurricanes hurricanesButton", "tap 540 1079", "wait 1.5");
		Assert.Equal("zoe_ES", Get<UISprite>("factText").spriteName);
		Assert.Equal("Copyright: Getty Images/Lee Carter/Australian Defense Force", Get<UILabel>("credit").text);
	}

	[Fact]
	public void LostMarkerHidesAfterItsWait() {
		Tracked("volcano");
		UIPanel panel = Get<UIPanel>("volcanoUI");
		// This is real time, not a game wait. The counter below is expected to be 1 after the
		// marker has been tracked for 1.1 s of wall-clock time.
		Thread.Sleep(1100);
		Input("marker volcano lost");
		Assert.Equal(1, PlayerPrefs.GetInt("volcanocounter"));
		// A marker lost for 0.5 s and then found again must leave the panel shown and time
		// running.
		Input("wait 0.5", "marker volcano found", "wait 1");
		Assert.True(panel.enabled);
		Assert.Equal(1f, Time.timeScale);
		// Lost for 1.1 s, the content hides and time stops. Finding the marker again restores both
		// at once.
		Input("marker volcano lost", "wait 1.1");
		Assert.False(panel.enabled);
		Assert.Equal(0f, Time.timeScale);
		Input("marker volcano found");
		Assert.True(panel.enabled);
		Assert.Equal(1f, Time.timeScale);
	}
}
