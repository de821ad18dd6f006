// The earthquake, volcano and restless planet scenes.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the earthquake scene top-down: the shared AR base and camera dust, then a
		/// resolution switch, the glass audio set, the marker, the building with its effects and
		/// clips, and last the tap game's interface. The building's Animation and the effect arrays
		/// are made before the components that take them, because each Add runs its setter at once,
		/// so a field can only receive an object that already exists.
		/// </summary>
		static void EarthquakeScene() {
			ArBase();
			EarthDust();
			// This switch takes a second atlas as well as the font. Every quality tier's name for
			// an asset is the same object name, so whichever tier is chosen resolves to the same
			// placeholder.
			Add<earthQuakeResolutionSwitchController>(Obj("resolutionSwitch"), r => {
				r.ReferenceAtlas = Add<UIAtlas>(Obj("GameAtlas"));
				r.SDAtlasName = r.HDAtlasName = r.SHDAtlasName = "GameAtlas";
				r.ReferenceAtlas2 = Add<UIAtlas>(Obj("GameAtlas2"));
				r.SDAtlasName2 = r.HDAtlasName2 = r.SHDAtlasName2 = "GameAtlas2";
				r.ReferenceFont = Add<UIFont>(Obj("GameFont"));
				r.SDFontName = r.HDFontName = r.SHDFontName = "GameFont";
				r.screenWidthLabel = Add<UILabel>(Obj("screenWidth"));
				r.screenHeightLabel = Add<UILabel>(Obj("screenHeight"));
			});
			// The three clip names are the same strings that are set below as glassCrashOne to
			// glassCrashThree on the building's event component.
			Add<AudioSet>(Obj("earthquakeAudio"), a => a.clips = new[] { Clip("glassCrash1"), Clip("glassCrash2"), Clip("glassCrash3") });
			Transform marker = EarthMarker("earthquake");

			// The building, pinch-zoomed as a whole; the grade plays its clips, which call the effects by their events.
			GameObject model = Obj("model", marker);
			// The zoom sits on the model root rather than the building, so the tower, its
			// particles and its glass all scale together within the 0.8 to 3.5 range.
			Add<ZoomPitch>(model, z => { z.minScale = 0.8f; z.maxScale = 3.5f; z.factor = 0.003f; });
			Transform b = Obj("building", model.transform).transform;
			Box("tower", new Vector3(0, 2, 0), new Vector3(2, 4, 2), b);
			// The dust starts inactive, while the smoke keeps EarthFx's default of active. Two
			// dust sources stand in front of the tower at z -1.5 and one behind it at z 1.5, all
			// at ground height.
			ParticleSystem[] dust = { EarthFx("dust1", new Vector3(-1, 0, -1.5f), b, false), EarthFx("dust2", new Vector3(1, 0, -1.5f), b, false), EarthFx("dust3", new Vector3(0, 0, 1.5f), b, false) };
			ParticleSystem[] smoke = { EarthFx("smoke1", new Vector3(-1, 3, -1.2f), b), EarthFx("smoke2", new Vector3(1, 3, -1.2f), b), EarthFx("smoke3", new Vector3(0, 4.2f, 0), b) };
			// The event component goes on the same object as the Animation added below, so the
			// clips' StartSmoke, StartImplosion and EndImplosion events reach it.
			Add<EarthQuakeAnimationEvent>(b.gameObject, e => {
				e.dust = dust;
				e.smoke = smoke;
				// The panes sit at z -1.05, just in front of the tower's front face at z -1 (its
				// depth is 2). Their fades start 0.1, 0.3 and 0.5 s after they are enabled.
				e.bottomLeftGlass = EarthGlass("glassBottomLeft", new Vector3(-0.5f, 1, -1.05f), 0.1f, b);
				e.topGlass = EarthGlass("glassTop", new Vector3(0, 3.5f, -1.05f), 0.3f, b);
				e.centerGlass = EarthGlass("glassCenter", new Vector3(0, 2, -1.05f), 0.5f, b);
				e.glassCrashOne = "glassCrash1";
				e.glassCrashTwo = "glassCrash2";
				e.glassCrashThree = "glassCrash3";
			});
			Animation anim = Add<Animation>(b.gameObject);
			// For example, "five" is 3 s long, with smoke at 1 s, the implosion at 2 s and its end
			// at 2.8 s. The longer clips move the implosion and its end later.
			EarthClip(anim, "five", 3f, 1f, 2f, 2.8f);
			EarthClip(anim, "eight", 5f, 1f, 2.5f, 4.5f);
			EarthClip(anim, "nine", 6f, 1f, 3f, 5f);

			// The tap game's interface.
			Transform ui = EarthUi("earthquakeUI", marker);
			UISprite timer = Add<UISprite>(Obj("timerValue", new Vector3(0, 800, 0), ui), s => s.spriteName = "timerBar");
			// The fill amount starts at 0, so the bar begins empty.
			UISprite value = Add<UISprite>(Obj("earthquakeValue", new Vector3(0, 700, 0), ui), s => { s.spriteName = "quakeBar"; s.fillAmount = 0; });
			// The start button rests at y -700. Its tween runs from -1100 below to that same rest
			// point, and stays disabled until something enables it.
			TweenPosition back = Tween<TweenPosition>(EarthButton("startButton", new Vector3(0, -700, 0), ui));
			back.from = new Vector3(0, -1100, 0);
			back.to = new Vector3(0, -700, 0);
			EarthButton("tapButton", new Vector3(0, -400, 0), ui);
			// The controller is handed the two bars, the start button's tween and the building's
			// Animation, which already holds all three clips.
			Add<MainController>(Obj("earthquakeGame", ui), m => { m.timerValueSprite = timer; m.earthQuakeValueSprite = value; m.startButton = back; m.buildingAnimation = anim; });
		}

		/// <summary>
		/// Builds the volcano scene: the AR base, dust, the common switch, and a full and a
		/// cut-open volcano that share one marker. All the parts are then handed to the
		/// volcanoController. Layers are assigned only after each group's children exist.
		/// </summary>
		static void VolcanoScene() {
			ArBase();
			EarthDust();
			EarthSwitch();
			Transform marker = EarthMarker("volcano");
			// Two separate Flow materials are used, so the full view's flow and the half view's
			// flow can be driven apart. The half view's two flow objects share the second
			// material.
			Material flow = new Material(Shader.Find("Flow")) { name = "mainFlow" }, flow2 = new Material(Shader.Find("Flow")) { name = "mainFlow2" };

			// The full volcano is shown (layer 14), the cut-open half is parked on layer 13.
			GameObject full = Obj("volcanoFull", marker);
			Box("volcanoFullModel", new Vector3(0, 1, 0), new Vector3(4, 2, 4), full.transform);
			GameObject fullFlow = EarthFlow("volcanoFullFlow", flow, full.transform);
			// The lava slab is 0.1 thick and centred at 2.05, so it rests on the top of the 2-high
			// full model.
			GameObject lava = Box("lava", new Vector3(0, 2.05f, 0), new Vector3(1, 0.1f, 1), full.transform);
			GameObject half = Obj("volcanoHalf", marker);
			// Centred at z 0.5 with a depth of 2, the half model spans z -0.5 to 1.5. The lavaHalf
			// strip, at z -0.45 and 0.1 thick, covers -0.5 to -0.4, which is the cut face.
			Box("volcanoHalfModel", new Vector3(0, 1, 0.5f), new Vector3(4, 2, 2), half.transform);
			GameObject halfFlow = EarthFlow("volcanoHalfFlow", flow2, half.transform);
			GameObject inside = EarthFlow("volcanoHalfInside", flow2, half.transform);
			Add<ScrollUV>(Box("lavaHalf", new Vector3(0, 1, -0.45f), new Vector3(0.6f, 2, 0.1f), half.transform), s => { s.direction = new Vector2(-1, 0); s.speed = 0.05f; });
			// EarthLayer only walks the children present when it is called. These calls must
			// therefore come after each model's children are built, and anything added afterwards
			// keeps its own layer.
			EarthLayer(full, 14);
			EarthLayer(half, 13);
			GameObject rocks = Obj("explodingRocks", new Vector3(0, 2.2f, 0), marker);
			// The three 0.3 cubes sit at x -1, 0 and 1 under the rocks root, which is at the
			// crater height of 2.2.
			for (int i = 0; i < 3; i++) Box("rock" + (i + 1), new Vector3(i - 1, 0, 0), Vector3.one * 0.3f, rocks.transform);
			Add<Animation>(rocks).AddClip(new AnimationClip("rocksBlast", 3f), "rocksBlast");
			EarthLayer(rocks, 13);

			Transform ui = EarthUi("volcanoUI", marker);
			EarthButton("eruptButton", new Vector3(-300, -800, 0), ui);
			// The toggle goes onto an EarthButton, so this one object carries a sprite, a button
			// and the UIToggle handed to the controller.
			UIToggle toggle = Add<UIToggle>(EarthButton("volcanoToggle", new Vector3(300, -800, 0), ui));
			GameObject c = Obj("volcanoController");
			Add<AudioSource>(c);
			Add<volcanoController>(c, v => {
				v.sceneToLoad = "menu";
				v.volcanoFull = full;
				v.volcanoHalf = half;
				v.volcanoToggleButton = toggle;
				v.startExplosion = EarthFx("startExplosion", new Vector3(0, 2.2f, 0), marker);
				v.startExplosionExtra = EarthFx("startExplosionExtra", new Vector3(0, 2.5f, 0), marker);
				// The emitter is created with emit off, so no fire appears until it is switched
				// on.
				v.mainFire = Add<ParticleEmitter>(Obj("mainFire", new Vector3(0, 2.1f, 0), marker), e => e.emit = false);
				v.explodingRocks = rocks;
				v.lava = lava;
				v.explosionSound = Clip("eruption", 4f);
				v.volcanoLight = Add<Light>(Obj("volcanoLight", new Vector3(0, 4, 0), marker));
				v.volcanoFullObject = fullFlow;
				v.mainFlow = flow;
				v.mainFlow2 = flow2;
				v.volcanoHalfObject = halfFlow;
				v.volcanoHalfObjectInside = inside;
			});
		}

		/// <summary>
		/// Builds the restless-planet scene: a globe the player turns, carrying the plate flow and
		/// two groups of fact buttons, and an interface whose fact window slides up from below. The
		/// restlessController receives the flow, both groups and the shared material.
		/// </summary>
		static void RestlessScene() {
			ArBase();
			EarthDust();
			EarthSwitch();
			Transform marker = EarthMarker("restless");
			Material flow = new Material(Shader.Find("Flow")) { name = "mainFlow" };

			// The globe, dragged and spun; the fact buttons sit on its top, facing the AR camera.
			GameObject earth = Obj("earth", marker);
			earth.tag = "planet";
			// The globe and its plates object are put on layer 14 one by one, not with EarthLayer,
			// so the fact groups added under the globe can keep layer 13.
			earth.layer = 14;
			// The 4-unit collider gives the globe a hit box from -2 to 2 on each axis. The fact
			// buttons at height 2.1 sit just above its top.
			Add<BoxCollider>(earth, bc => bc.size = Vector3.one * 4);
			Add<Renderer>(earth);
			Add<DraggableObjectSpinner>(earth);
			Add<DraggableObjectSpinnerYlocked>(earth);
			GameObject plates = EarthFlow("plates", flow, earth.transform);
			plates.layer = 14;
			// The tsunami buttons stand at z 1 and the hurricane buttons at z -1, so the two rows
			// do not overlap on the globe's top.
			GameObject tsunami = EarthFacts("tsunami", earth.transform, 1f, "japan", "chile", "ocean");
			GameObject hurricanes = EarthFacts("hurricanes", earth.transform, -1f, "katrina", "zoe", "tip");

			// The interface: view buttons and the fact window that slides in.
			Transform ui = EarthUi("restlessUI", marker);
			EarthButton("platesButton", new Vector3(-300, -800, 0), ui);
			EarthButton("tsunamiButton", new Vector3(0, -800, 0), ui);
			EarthButton("hurricanesButton", new Vector3(300, -800, 0), ui);
			// The window starts at y -1300, the same as its tween's start point, so it is out of
			// view below. Sliding it in takes it up to -450.
			GameObject window = Obj("factWindow", new Vector3(0, -1300, 0), ui);
			window.tag = "imageContainer";
			TweenPosition slide = Tween<TweenPosition>(window);
			slide.from = new Vector3(0, -1300, 0);
			slide.to = new Vector3(0, -450, 0);
			GameObject picture = Obj("factPicture", new Vector3(0, 150, 0), window.transform);
			picture.tag = "factpicture";
			Add<Renderer>(picture);
			// The credit label is a child of the window, not of the picture, so it moves with the
			// window's slide.
			Add<pictureSelection>(picture, p => p.copyright = Add<UILabel>(Obj("credit", new Vector3(0, -20, 0), window.transform)));
			GameObject text = Obj("factText", new Vector3(0, -150, 0), window.transform);
			text.tag = "textContainer";
			Add<UISprite>(text);
			Add<restlessController>(Obj("restlessController"), r => {
				r.sceneToLoad = "menu";
				r.plates = plates;
				r.hurricanes = hurricanes;
				r.tsunami = tsunami;
				r.mainFlow = flow;
			});
		}

		/// <summary>The marker of an AR scene with its sighting counter and timed hide; the content goes under it.</summary>
		static Transform EarthMarker(string scene) {
			// The object is named scene + "Marker" and the trackable takes the bare scene name.
			// Scenes.Marker therefore finds it by either name, for example "volcano" or
			// "volcanoMarker".
			GameObject m = Obj(scene + "Marker");
			Add<Vuforia.TrackableBehaviour>(m, t => t.TrackableName = scene);
			Add<DTMTrackableEventHandler>(m);
			Add<NGUITimedLostTrackableEventHandler>(m);
			return m.transform;
		}

		// The dust in front of the AR camera that the controllers look up by name.
		static void EarthDust() { Add<ParticleSystem>(Obj("DustStorm", new Vector3(0, 0, 1), Camera.main.transform)); }

		/// <summary>
		/// This is the switch used by the volcano and restless scenes: one atlas and one font. The
		/// earthquake scene builds its own, with a second atlas.
		/// </summary>
		static void EarthSwitch() {
			Add<arResolutionSwitchController>(Obj("resolutionSwitch"), r => {
				r.ReferenceAtlas = Add<UIAtlas>(Obj("GameAtlas"));
				r.SDAtlasName = r.HDAtlasName = r.SHDAtlasName = "GameAtlas";
				r.ReferenceFont = Add<UIFont>(Obj("GameFont"));
				r.SDFontName = r.HDFontName = r.SHDFontName = "GameFont";
				r.screenWidthLabel = Add<UILabel>(Obj("screenWidth"));
				r.screenHeightLabel = Add<UILabel>(Obj("screenHeight"));
			});
		}

		static Transform EarthUi(string name, Transform marker) {
			GameObject go = Obj(name, marker);
			Add<UIPanel>(go);
			return go.transform;
		}

		/// <summary>
		/// The sprite name is the object's own name, so each button's art and its object name
		/// always match.
		/// </summary>
		static GameObject EarthButton(string name, Vector3 position, Transform parent) {
			GameObject go = Obj(name, position, parent);
			Add<UISprite>(go, s => s.spriteName = name);
			Add<UIButton>(go);
			return go;
		}

		/// <summary>
		/// The component is added before SetActive, so an inactive effect still exists and can be
		/// handed to whatever activates it later.
		/// </summary>
		static ParticleSystem EarthFx(string name, Vector3 position, Transform parent, bool active = true) {
			GameObject go = Obj(name, position, parent);
			ParticleSystem p = Add<ParticleSystem>(go);
			go.SetActive(active);
			return p;
		}

		static TweenAlpha EarthGlass(string name, Vector3 position, float delay, Transform parent) {
			// Each pane is a 0.8 by 0.8 box, 0.05 thick, with its own material from Box. It fades
			// to alpha 0 over 0.4 s after its delay, once its tween is enabled.
			TweenAlpha t = Tween<TweenAlpha>(Box(name, position, new Vector3(0.8f, 0.8f, 0.05f), parent), 0.4f);
			t.to = 0;
			t.delay = delay;
			return t;
		}

		// A building clip with its three events: smoke, implosion, end of the implosion.
		static void EarthClip(Animation a, string name, float length, float smoke, float implode, float end) {
			// The event times are not checked against the clip's length.
			AnimationClip c = new AnimationClip(name, length);
			c.AddEvent(new AnimationEvent { functionName = "StartSmoke", time = smoke });
			c.AddEvent(new AnimationEvent { functionName = "StartImplosion", time = implode });
			c.AddEvent(new AnimationEvent { functionName = "EndImplosion", time = end });
			a.AddClip(c, name);
		}

		static GameObject EarthFlow(string name, Material flow, Transform parent) {
			GameObject go = Obj(name, parent);
			// The material is assigned shared, so every flow object given the same Material uses
			// that one instance; a change to it shows on all of them.
			Add<Renderer>(go, r => r.sharedMaterial = flow);
			Add<FlowController>(go);
			return go;
		}

		static void EarthLayer(GameObject go, int layer) {
			// The walk is depth first over the whole subtree, but it covers only children that
			// already exist when it runs.
			go.layer = layer;
			foreach (Transform c in go.transform) EarthLayer(c.gameObject, layer);
		}

		// A group of fact buttons on the globe's top at depth z, tapped through its clickEvent; parked on layer 13.
		static GameObject EarthFacts(string group, Transform earth, float z, params string[] names) {
			GameObject g = Obj(group, earth);
			Add<AudioSource>(g);
			// The click clip is 0.2 s long. The group carries its own AudioSource, which serves
			// all of its buttons.
			Add<clickEvent>(g, c => { c.buttonUp = Art("factButtonUp"); c.buttonDown = Art("factButtonDown"); c.click = Clip("click", 0.2f); });
			// The x position is 1.2 * (i - 1), so three names give -1.2, 0 and 1.2. At y 2.1 they
			// sit just above the globe collider's top at 2.
			for (int i = 0; i < names.Length; i++)
				Box(names[i], new Vector3(1.2f * (i - 1), 2.1f, z), new Vector3(0.6f, 0.2f, 0.6f), g.transform).tag = "3dButton";
			// The layer is set after the boxes exist, so the group root and each of its buttons
			// end up on layer 13.
			EarthLayer(g, 13);
			return g;
		}
	}
}
