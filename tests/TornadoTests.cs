// The tornado scene's jobs: AR tracking, the element game, twister physics, force triggers, body limits,
// snapshot and share, scattering, water and fire, scene motion; then the rules they rest on.
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class TornadoTests : GameTest
{
	/// <summary>
	/// Returns the first component of type T on the object with that name.
	/// </summary>
	static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// A dot product of 0.999 lets the forward axis stray by about 2.6 degrees from the direction.
	/// </summary>
	static bool Facing(Transform t, Vector3 direction) { return Vector3.Dot(t.forward, direction.normalized) > 0.999f; }
	/// <summary>
	/// Counts exact entries such as "Play skid" or "OneShot wrong".
	/// </summary>
	static int Played(string line) { return AudioSource.played.Count(p => p == line); }

	// The scene loaded with its marker in view.
	static void Seen() { Load("tornado"); Input("marker tornado found"); }

	// Element button i held until charged, its sprite dragged to (x, y) and dropped; (540, 1000) is the origin.
	static void Drop(int i, int x = 540, int y = 1000) {
		// Button i is pressed at x = 90 + 180·i, so 90 for button 0 and 990 for button 5. It is
		// held 1.3 s to charge, dragged over 0.3 s and released, then one second is waited.
		Input("down " + (90 + 180 * i) + " 200", "hold 1.3", "move " + x + " " + y + " 0.3", "up", "wait 1");
	}

	static void Storm() {
		Input("press GameCtrl OnPlayFree playFree", "wait 1");
		for (int i = 0; i < 6; i++) Drop(i);
	}

	/// <summary>
	/// Extinguish is private, so the count can only grow when the message is sent to the object by
	/// name.
	/// </summary>
	class Ear : MonoBehaviour { public int heard; void Extinguish() { heard++; } }

	[Fact]
	public void ArContentTracking() {
		PlayerPrefs.SetInt("tornadocounter", 3);
		PlayerPrefs.SetFloat("tornadotimer", 4);
		Load("tornado");
		Renderer origin = Get<Renderer>("Origin");
		UIPanel panel = Get<UIPanel>("panelButtons");
		Collider button = Get<Collider>("button0");
		// Before the marker is seen, time is stopped and the content, panel and buttons are
		// hidden.
		Assert.True(Time.timeScale == 0 && !origin.enabled && !panel.enabled && !button.enabled);
		Input("marker tornado found", "press GameCtrl OnPlayTimed playTimed", "wait 0.5");
		AudioSource city = Get<AudioSource>("Audio City");
		Assert.True(Time.timeScale == 1 && origin.enabled && panel.enabled && city.isPlaying);
		// The sighting is timed on the real clock, so the test sleeps past one second. The
		// sighting then adds 1 to the counter (3 to 4) and 1 to the timer (4 to 5).
		Thread.Sleep(1100);
		Input("marker tornado lost");
		Assert.True(Time.timeScale == 0 && !origin.enabled && !panel.enabled && !button.enabled && !city.isPlaying);
		Assert.Equal(4, PlayerPrefs.GetInt("tornadocounter"));
		Assert.Equal(5f, PlayerPrefs.GetFloat("tornadotimer"));
		// A found, lost and found again with no time between them leaves the counter at 4.
		Input("marker tornado found", "marker tornado lost", "marker tornado found");
		Assert.Equal(4, PlayerPrefs.GetInt("tornadocounter"));
		Assert.True(city.isPlaying);
		// Leaving the scene adds only a sighting still running.
		Thread.Sleep(1100);
		Input("marker tornado lost", "press tornadoController OnHome", "wait 0.1");
		Assert.Equal(5, PlayerPrefs.GetInt("tornadocounter"));
		Assert.Equal(6f, PlayerPrefs.GetFloat("tornadotimer"));
	}

	[Fact]
	public void TornadoGame() {
		Seen();
		Input("press GameCtrl OnPlayTimed playTimed", "wait 1");
		// Button 1 is held before button 0 has been used, and its slider stays at 0: only the next
		// element in order charges.
		Input("down 270 200", "hold 1.3", "up");
		Assert.Equal(0f, Get<UISlider>("button1").value);
		MoveUV swirl = Get<MoveUV>("Swirl");
		Tornado tornado = Get<Tornado>("Tornado");
		GameObject funnel = tornado.tornadoAnimHandler.gameObject;
		for (int i = 0; i < 6; i++) {
			float level = swirl.offsetDivisor;
			Drop(i);
			Assert.Equal("button" + i, GameObject.Find("sprite" + i).transform.parent.name);
			Assert.NotEqual(level, swirl.offsetDivisor);
			// Drops 5 and 6 both use storm particle 4, and only the sixth drop shows the funnel.
			Assert.True(tornado.stormParticles[Mathf.Min(i, 4)].isPlaying);
			Assert.Equal(i == 5, funnel.activeSelf);
		}
		Assert.Equal("59", Get<UILabel>("labelTime").text);
		// A tap moves the tornado toward the tapped spot, which lies at z between -5.2 and -3.9
		// after 2 s.
		Input("tap 540 400", "wait 2");
		Assert.InRange(tornado.transform.position.z, -5.2f, -3.9f);
		// After 65 s the timed game is over: the result shows, moving is disabled, and the funnel
		// animation is stopped and rewound to 0.
		Input("wait 65");
		Assert.True(Get<GameCtrl>("GameCtrl").tweenResult.activeSelf);
		Assert.Equal("0", Get<UILabel>("labelTime").text);
		Assert.False(tornado.GetComponent<TapToMoveSimple>().enabled || funnel.GetComponent<Animation>().isPlaying || tornado.tornadoParticle.isPlaying);
		Assert.Equal(0f, funnel.GetComponent<Animation>()["ForceAnimation"].time);
	}

	[Fact]
	public void TwisterPhysics() {
		Seen();
		Input("wait 0.3");
		// The first house is placed at (0, 0.5, -7) so that Graze can brush it from either side.
		GameObject struck = GameObject.Find("Houses").transform.GetChild(0).gameObject, ruins = struck.transform.Find("Ruins").gameObject;
		struck.transform.position = new Vector3(0, 0.5f, -7);
		// The two cows are expected to differ: brushing from the left with Cow1 leaves the house
		// whole, while Cow2 from the right ruins it.
		Graze("Cow1", -1);
		Assert.False(ruins.activeSelf);
		Graze("Cow2", 1);
		Assert.True(ruins.activeSelf);
		Storm();
		// A cow dropped into the lowest phase hears its message without an argument as well.
		Rigidbody dropped = Get<Rigidbody>("Cow1");
		// The object named "0" marks the lowest phase, and entering it puts the cow back on layer
		// 0.
		dropped.transform.position = GameObject.Find("0").transform.position;
		Input("wait 0.1");
		Assert.Equal(0, dropped.gameObject.layer);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("error:"));
		// Taken off the board, it is pushed on through the three twisters at their time limits.
		dropped.useGravity = false;
		dropped.transform.position = new Vector3(40, 40, 40);
		// The helper zeroes the velocity, runs 0.1 s and returns the speed the twister forces
		// added again.
		System.Func<float> push = () => { dropped.velocity = Vector3.zero; Input("wait 0.1"); return dropped.velocity.magnitude; };
		Rigidbody car = Get<Rigidbody>("Car");
		car.velocity = new Vector3(-12, 0, 0);
		Input("wait 1");
		// Driven fast off the board, the car hits an edge and is deactivated, and is removed from
		// that edge's force manager list as well.
		Assert.False(car.gameObject.activeSelf);
		Assert.DoesNotContain(car, Get<DestroyObjectOnCollision>("Edge0").forceManager.Rigidbodies);
		Rigidbody cow = Get<Rigidbody>("Cow2");
		cow.transform.position = tornadoAt(5);
		// The loop runs at most 150 frames and stops early once the cow is back on layer 0.
		for (int f = 0; f < 150 && cow.gameObject.layer != 0; f++) Engine.Step();
		Assert.Equal(0, cow.gameObject.layer);
		Assert.True((cow.transform.position - tornadoAt(0)).magnitude < 4.5f);
		Thread.Sleep(5100);
		Input("wait 0.1");
		Assert.True(Logged("reached, go out from twister"));
		// After 5.1 s in the first twister the cow is released with a push; after a further 5.1 s
		// no twister moves it any more.
		Assert.True(push() > 0.1f);
		Thread.Sleep(5100);
		Input("wait 0.1");
		Assert.Equal(0f, push());
		GameObject house = GameObject.Find("Houses").transform.GetChild(1).gameObject;
		house.transform.position = tornadoAt(2.5f);
		Input("wait 0.1");
		Assert.True(house.transform.Find("Ruins").gameObject.activeSelf && !house.GetComponent<Renderer>().enabled);
	}

	// A cow sliding past the house at (0, 0.5, -7) at 6 m/s, brushing it from one side.
	static void Graze(string cow, int side) {
		Rigidbody body = Get<Rigidbody>(cow);
		// Starting at x = ±1.1, z = -7.8 with velocity (∓2, 0, 6), the cow moves 0.6 in z and 0.2
		// in x over 0.1 s, which brings it level with the house before it is stopped.
		body.transform.position = new Vector3(side * 1.1f, 0.5f, -7.8f);
		body.velocity = new Vector3(-side * 2, 0, 6);
		Input("wait 0.1");
		body.velocity = Vector3.zero;
	}

	/// <summary>
	/// The offset is along x from the tornado, lifted 0.5 to match the height the bodies sit at.
	/// </summary>
	static Vector3 tornadoAt(float x) { return GameObject.Find("Tornado").transform.position + new Vector3(x, 0.5f, 0); }

	[Fact]
	public void ForceTriggersAndActions() {
		Seen();
		Rigidbody car = Get<Rigidbody>("Car"), cow = Get<Rigidbody>("Cow1");
		// Moving at 6 toward the tanker, the car sets off the skid sound once and then crashes
		// into it within 0.5 s.
		car.velocity = new Vector3(0, 0, -6);
		cow.angularVelocity = new Vector3(0, 4, 0);
		Input("wait 0.1");
		Assert.Equal(1, Played("Play skid"));
		Assert.True(Get<ParticleSystem>("Cow1Spin").isPlaying);
		cow.angularVelocity = Vector3.zero;
		Input("wait 0.4");
		Assert.True(car.transform.Find("CarWreck").gameObject.activeSelf);
		Assert.True(Get<ParticleSystem>("Fire").isPlaying && Played("Play explosion") == 1 && !Get<Renderer>("Tanker").enabled);
		// The blast pushes the car back to +z, while the cow is brought to rest.
		Assert.True(car.velocity.z > 1 && cow.velocity.magnitude < 0.01f);
		// Each blast's PointForce is removed once its time runs out.
		Assert.Empty(Engine.FindAll<PointForce>());
		Input("wait 3");
		Assert.Null(GameObject.Find("Tanker"));

		// A second blast within the first one's time ends both; a tanker kept by WillDestroy stays.
		Seen();
		SpawnExplosionTriggerAction blast = Get<SpawnExplosionTriggerAction>("Tanker");
		DisableObjectTriggerAction disable = Get<DisableObjectTriggerAction>("Tanker");
		// With WillDestroy off, disabling the tanker keeps the object in the scene.
		disable.WillDestroy = false;
		blast.ExecuteAction();
		Input("wait 0.1");
		// The second blast starts within 0.1 s of the first, while the first is still running.
		blast.ExecuteAction();
		disable.ExecuteAction();
		Input("wait 3");
		Assert.Empty(Engine.FindAll<PointForce>());
		Assert.NotNull(GameObject.Find("Tanker"));
	}

	[Fact]
	public void BodyLimitsAndHelpers() {
		Seen();
		Rigidbody cow = Get<Rigidbody>("Cow2"), rotor = Get<Rigidbody>("Rotor");
		cow.velocity = new Vector3(3, 6, 0);
		cow.angularVelocity = new Vector3(0, 20, 0);
		Input("wait 0.1");
		// The cow's spin of 20 is capped at 6, and its forward axis is turned to follow its
		// velocity.
		Assert.InRange(cow.angularVelocity.magnitude, 5.9f, 6.001f);
		Assert.True(Facing(cow.transform, cow.velocity));
		// The rotor is expected to spin at π/2 about z, with its limit set to π.
		Assert.Equal(Mathf.PI / 2, rotor.angularVelocity.z, 3);
		Assert.Equal(Mathf.PI, rotor.maxAngularVelocity, 3);
		rotor.angularVelocity = new Vector3(0, 0, 1);
		Input("wait 0.1");
		// The helper reports degrees per second, so 1 rad/s is shown as about 57.3.
		Assert.Equal(Mathf.Rad2Deg, Get<RigidbodyHelper>("Rotor").AngularVelocity.z, 2);
	}

	[Fact]
	public void SnapshotAndShare() {
		Seen();
		string shot = Path.Combine(Application.persistentDataPath, "Screenshot.png");
		GameObject ui = GameObject.Find("UICamera"), ui2 = GameObject.Find("UICamera2");
		Input("press tornadoController OnSnapShot");
		// The capture takes several frames, so up to 60 frames are stepped until the file appears;
		// both UI cameras stay hidden while it runs.
		for (int f = 0; f < 60 && !File.Exists(shot); f++) Engine.Step();
		Assert.True(File.Exists(shot) && !ui.activeSelf && !ui2.activeSelf);
		Input("wait 5");
		Assert.True(ui.activeSelf && ui2.activeSelf && !Prime31.EtceteraAndroid.progressShown);
		Assert.NotNull(Get<Renderer>("snapshot").material.mainTexture);
		Assert.Equal(Vector3.zero, GameObject.Find("email").transform.localPosition);
		Input("press settingsBar OnEmail", "wait 0.5");
		Assert.Contains(Prime31.EtceteraAndroid.shown, s => s.StartsWith("email:") && s.EndsWith(shot));
		Input("press settingsBar OnDisk", "wait 3");
		// Saving to disk writes exactly one png under external storage and a copy of it in the
		// gallery.
		string saved = Directory.GetFiles(AndroidJavaClass.externalStorage, "*.png", SearchOption.AllDirectories).Single();
		Assert.True(File.Exists(Path.Combine(Prime31.EtceteraAndroid.galleryFolder, Path.GetFileName(saved))));
		// A gallery that can't be written still lets the progress dialog go.
		Prime31.EtceteraAndroid.galleryFolder = saved;
		Input("press settingsBar OnDisk", "wait 3");
		Assert.False(Prime31.EtceteraAndroid.progressShown);
		File.Delete(shot);
		Input("press settingsBar OnPicture");
		// OnPicture hides the UI at once and the file is written by 0.1 s later, when the UI is
		// back.
		Assert.False(ui.activeSelf || File.Exists(shot));
		Input("wait 0.1");
		Assert.True(ui.activeSelf && File.Exists(shot));
	}

	[Fact]
	public void Scattering() {
		Seen();
		Transform houses = GameObject.Find("Houses").transform;
		// Copies are added over time: one at the start, two at 0.25 s and five by 1.25 s.
		Assert.Equal(1, houses.childCount);
		Input("wait 0.25");
		Assert.Equal(2, houses.childCount);
		Input("wait 1");
		void Scattered(int count) {
			Bounds[] placed = houses.Cast<Transform>().Select(h => h.GetComponent<Collider>().bounds).ToArray();
			Assert.Equal(count, placed.Length);
			for (int i = 0; i < placed.Length; i++) {
				// Each house's centre must lie within 4 of (0, 5) on the ground plane, and no two
				// bounds may overlap.
				Assert.InRange(new Vector2(placed[i].center.x, placed[i].center.z - 5).magnitude, 0f, 4.001f);
				for (int j = 0; j < i; j++) Assert.False(placed[i].Intersects(placed[j]));
			}
		}
		Scattered(5);
		Rotate vane = houses.GetChild(0).Find("Vane").GetComponent<Rotate>();
		vane.speed = 0;
		Input("press Houses ResetSpawn");
		// ResetSpawn sets the vane speed back to 90.
		Assert.Equal(90f, vane.speed);
		// Raised, the spawner looks for room at the height where it places the copies.
		houses.position = new Vector3(0, 3, 0);
		// Six more copies added at height 3 must also stay apart from the five already placed.
		houses.GetComponent<Spawner>().Spawn(6);
		Input("wait 1.5");
		Scattered(11);
	}

	[Fact]
	public void WaterAndFire() {
		Seen();
		Input("press GameCtrl OnPlayFree playFree", "wait 1");
		Drop(0);
		Drop(1);
		GameObject cow = GameObject.Find("Cow2");
		Ear ear = cow.AddComponent<Ear>();
		cow.transform.position = tornadoAt(0) + Vector3.up * 2;
		Input("wait 0.5");
		// Above the tornado, the cow's fall is held at -1.5 once the first two elements have been
		// dropped.
		Assert.Equal(-1.5f, cow.GetComponent<Rigidbody>().velocity.y, 3);
		// Hitting the particles sends Extinguish many times, with more than 10 sends in 0.5 s.
		Assert.True(ear.heard > 10 && Logged("OnParticleCollision! Cow2"));
		AudioSource smoke = Get<AudioSource>("ChimneySmoke");
		// The chimney is expected to play one of the two hiss clips, and only once.
		Assert.Contains(smoke.clip.name, new[] { "hiss1", "hiss2" });
		Assert.Equal(1, Played("Play " + smoke.clip.name));
	}

	[Fact]
	public void SceneMotionAndLook() {
		Seen();
		Transform cam = GameObject.Find("ARCamera").transform, vane = GameObject.Find("Houses").transform.GetChild(0).Find("Vane");
		Renderer pond = Get<Renderer>("Pond"), cloud = Get<Renderer>("Cloud1");
		Quaternion turned = vane.rotation;
		Input("wait 2");
		// The boat bobs at y = cos(t)·0.06 − 0.15, with 0.06 as the swing and -0.15 as the rest
		// height.
		Assert.Equal(Mathf.Cos(Time.time) * 0.06f - 0.15f, GameObject.Find("Boat").transform.position.y, 4);
		// Clouds and trees are turned to face the camera.
		Assert.True(Facing(cloud.transform, cam.position - cloud.transform.position));
		Transform tree = GameObject.Find("Tree1").transform;
		Assert.True(Facing(tree, cam.position - tree.position));
		Assert.InRange(GameObject.Find("Bird").transform.position.x, -7.5f, -7f);
		Assert.NotEqual(turned, vane.rotation);
		Assert.True(pond.material.mainTextureOffset.x > 0.09f);
		// 3000 is Unity's transparent render queue.
		Assert.Equal(3000, cloud.material.renderQueue);
		ParticleSystem smoke = Get<ParticleSystem>("ChimneySmoke");
		Assert.True(smoke.isPlaying && smoke.startSize == 0.5f);
		Input("load tornado");
		// Reloading the scene must not add more dontDestroy objects; the count stays at two.
		Assert.Equal(2, Engine.FindAll<dontDestroy>().Length);
	}

	[Fact]
	public void ChargeReleasedEarlyDrainsAndWrongDropReturns() {
		Seen();
		Input("press GameCtrl OnPlayFree playFree", "wait 1");
		UISlider slider = Get<UISlider>("button0");
		Input("down 90 200", "hold 0.6", "up");
		// A 0.6 s hold gives a partial charge, which drains to 0 within a second of release.
		Assert.InRange(slider.value, 0.3f, 0.6f);
		Input("wait 1");
		Assert.Equal(0f, slider.value);
		Assert.Equal("button0", GameObject.Find("sprite0").transform.parent.name);
		// (540, 400) isn't the origin, so the drop is refused: the wrong sound plays, the sprite
		// goes back, and the swirl doesn't start.
		Drop(0, 540, 400);
		Assert.Equal(1, Played("OneShot wrong"));
		Assert.Equal("button0", GameObject.Find("sprite0").transform.parent.name);
		Assert.True(slider.GetComponent<Collider>().enabled && !Get<Rotate>("Swirl").enabled);
		Drop(0);
		// A correct drop opens button 1 and starts the swirl.
		Assert.True(Get<Collider>("button1").enabled && Get<Rotate>("Swirl").enabled);
	}

	[Fact]
	public void TriggerBandsFireOncePerEntryAndReArm() {
		Seen();
		Rigidbody car = Get<Rigidbody>("Car"), cow = Get<Rigidbody>("Cow2");
		ParticleSystem spin = Get<ParticleSystem>("Cow2Spin");
		car.velocity = new Vector3(5, 0, 0);
		cow.angularVelocity = new Vector3(0, 4, 0);
		Input("wait 0.2");
		Assert.True(Played("Play skid") == 1 && spin.isPlaying);
		car.velocity = cow.angularVelocity = Vector3.zero;
		Input("wait 0.1");
		// Stopping both ends the skid sound and the spin particles, which arms the skid for a
		// second time.
		Assert.False(car.GetComponent<AudioSource>().isPlaying || spin.isPlaying);
		car.velocity = new Vector3(5, 0, 0);
		Input("wait 0.1");
		Assert.Equal(2, Played("Play skid"));
		ParticleSystem dust = Get<ParticleSystem>("Cow2Dust");
		cow.velocity = new Vector3(0, 9, 0);
		Input("wait 0.05");
		// The dust is stopped by hand, yet it plays again while the cow is still rising at 9.
		dust.Stop();
		Input("wait 0.05");
		Assert.True(dust.isPlaying);
	}

	[Fact]
	public void VelocityCapsClampOrEase() {
		Seen();
		Rigidbody car = Get<Rigidbody>("Car"), cow = Get<Rigidbody>("Cow2");
		car.velocity = cow.velocity = new Vector3(0, 30, 0);
		Input("wait 0.03");
		// The car is held to exactly 12, while the cow's speed of 30 is only eased down, staying
		// between 9 and 28 after 0.03 s.
		Assert.Equal(12f, car.velocity.magnitude, 3);
		Assert.InRange(cow.velocity.magnitude, 9f, 28f);
	}
}
