// The tornado scene: the AR base, the game controller and, under the tornado marker, the element game's
// interface, the origin, the tornado with its twister physics and the farm it sweeps.
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the tornado scene in dependency order: the AR base and its camera effects, the
		/// audio, the marker and interface, the board and origin, the tornado with its physics, the
		/// farm's bodies and scenery, and last the GameCtrl. The GameCtrl comes last because it is
		/// handed objects from every earlier part.
		/// </summary>
		static void TornadoScene() {
			ArBase();
			// This finds the camera that ArBase has just made, so ArBase must run first.
			GameObject arCam = GameObject.Find("ARCamera");
			Add<AmplifyColorEffect>(arCam);
			Add<ParticleSystem>(Obj("DustStorm", arCam.transform));
			// The volume is not parented; it is placed at the camera's world position. This code
			// adds no BoxCollider to it, so the setter depends on one existing once
			// AmplifyColorVolume is added.
			Add<AmplifyColorVolume>(Obj("StormVolume", arCam.transform.position), v => { v.GetComponent<BoxCollider>().isTrigger = true; v.transform.localScale = Vector3.one * 4; });
			// One UI unit a pixel: screen point (x, y) is UI point (x - width/2, y - height/2).
			Camera uiCam = GameObject.Find("UICamera").GetComponent<Camera>();
			// For example, a 480 by 800 screen gives a size of 400, so the camera shows y from
			// -400 to 400 and x from -240 to 240. The size is read only when the scene is built.
			uiCam.orthographicSize = Screen.height / 2f;
			Add<tornadoController>(Obj("tornadoController"), c => c.sceneToLoad = "menu");
			// Only the SD and HD names are set here. The earth scenes' switches also set SHD.
			Add<ResolutionSwitchController>(Obj("ResolutionSwitch"), r => {
				r.ReferenceAtlas = Add<UIAtlas>(Obj("GameAtlas"));
				r.ReferenceAtlas2 = Add<UIAtlas>(Obj("GameAtlas2"));
				r.ReferenceFont = Add<UIFont>(Obj("GameFont"));
				r.SDAtlasName = r.HDAtlasName = "GameAtlas";
				r.SDAtlasName2 = r.HDAtlasName2 = "GameAtlas2";
				r.SDFontName = r.HDFontName = "GameFont";
			});
			string[] elements = { "Heat", "Water", "Clouds", "Cold", "Lightning", "Wind" };
			// This gives nine clips in order: the six element clips of 2 each, then City 20,
			// WindLoop 10 and Crashes 1.
			Add<AudioSet>(Obj("Audio"), s => s.clips = elements.Select(e => Clip(e, 2)).Concat(new[] { Clip("City", 20), Clip("WindLoop", 10), Clip("Crashes") }).ToArray());
			GameObject music = Obj("Music");
			// The music is playing from the moment it is built, before any controller runs.
			Add<AudioSource>(music, a => { a.clip = Clip("Countryside", 60); a.loop = true; }).Play();
			Add<dontDestroy>(music);
			Light sun = Add<Light>(Obj("Sun", new Vector3(0, 20, 0)));

			GameObject marker = Obj("tornadoMarker");
			Add<Vuforia.TrackableBehaviour>(marker, t => t.TrackableName = "tornado");
			Add<DTMTrackableEventHandler>(marker);
			// Unlike EarthMarker, this marker takes NGUIDefaultTrackableEventHandler rather than
			// the timed handler.
			Add<NGUIDefaultTrackableEventHandler>(marker);
			Transform m = marker.transform;

			// The interface, in front of the UI camera: element buttons slide in at the bottom.
			Transform ui = Obj("UI", new Vector3(0, 0, -990), m).transform;
			UIPanel panel = Add<UIPanel>(Obj("panelButtons", ui));
			GameObject slide = Obj("buttonsTween", new Vector3(0, -400, 0), panel.transform);
			// The tween's start point equals the object's resting y of -400.
			Tween<TweenPosition>(slide).from = new Vector3(0, -400, 0);
			for (int i = 0; i < elements.Length; i++) {
				// The x position is 180i - 450, which for six elements gives -450, -270, -90, 90,
				// 270 and 450, all at y -760.
				GameObject b = Obj("button" + i, new Vector3(180 * i - 450, -760, 0), slide.transform);
				Add<UISprite>(Obj("bg" + i, b.transform), s => s.spriteName = "buttonBg");
				UISprite fill = Add<UISprite>(Obj("fill" + i, b.transform), s => s.spriteName = "buttonFill");
				GameObject sprite = Obj("sprite" + i, b.transform);
				sprite.tag = "ActionSprite";
				// Add runs its setter at once, so elements[i] is read while i still has this
				// pass's value.
				Add<UISprite>(sprite, s => s.spriteName = elements[i].ToLower());
				Add<ButtonController>(b);
				Add<BoxCollider>(b, c => c.size = new Vector3(160, 160, 10));
				// The slider's foreground is the fill sprite, so its value shows as that sprite's
				// fill.
				Add<UISlider>(b, s => s.foregroundWidget = fill);
			}
			UIPanel actionPanel = Add<UIPanel>(Obj("panelActionSprite", ui));
			// Interface buttons get a 300 by 120 collider, so they can be hit in UI units.
			void Button(string name, Vector3 at, Transform parent) {
				GameObject go = Obj(name, at, parent);
				Add<UISprite>(go, s => s.spriteName = name);
				Add<BoxCollider>(go, c => c.size = new Vector3(300, 120, 10));
				Add<UIButton>(go);
			}
			Button("playFree", new Vector3(-270, 740, 0), ui);
			Button("playTimed", new Vector3(270, 740, 0), ui);
			GameObject timer = Obj("timer", new Vector3(0, 600, 0), ui);
			Tween<TweenScale>(timer).from = new Vector3(0.5f, 0.5f, 1);
			GameObject bkgTime = Obj("bkgTime", timer.transform);
			Add<UISprite>(bkgTime, s => s.spriteName = "timeBackground");
			GameObject time = Obj("labelTime", timer.transform);
			UILabel label = Add<UILabel>(time);
			// The time label has three tweens, a pulse to 1.3 and back, a colour to red and a
			// scale, and Tween leaves each of them disabled.
			TweenScale pulse = Tween<TweenScale>(time);
			pulse.to = new Vector3(1.3f, 1.3f, 1);
			pulse.style = UITweener.Style.PingPong;
			Tween<TweenColor>(time).to = new Color(1, 0, 0);
			Add<AudioSource>(time, a => a.clip = Clip("tick", 10));
			// These are switched off only after their components are added, so GameCtrl still
			// receives them while they are hidden.
			bkgTime.SetActive(false);
			time.SetActive(false);
			GameObject result = Obj("result", ui);
			Add<UISprite>(result, s => s.spriteName = "tornadoOver");
			Tween<TweenScale>(result).from = Vector3.zero;
			Button("again", new Vector3(0, -200, 0), result.transform);
			result.SetActive(false);

			// The board: ground (the layer taps move the tornado on) and the origin the elements are dropped on.
			Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20), m).layer = 9;
			GameObject origin = Box("Origin", new Vector3(0, 1, 0), new Vector3(2, 2, 2), m);
			// Box gives each box its own material, so swapping this shader changes only the
			// origin.
			origin.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Dissolve/Diffuse");
			GameObject swirl = Obj("Swirl", origin.transform);
			Add<Renderer>(swirl, r => r.sharedMaterial = new Material(Shader.Find("Transparent/Diffuse")) { name = "Swirl" });
			Add<MoveUV>(swirl);
			Add<Rotate>(swirl, r => r.speed = 30);
			Add<DissolveObject>(origin);
			Origin originControl = Add<Origin>(origin);

			// The tornado: storm particles, and the funnel the last element switches on.
			GameObject tornado = Obj("Tornado", m);
			Add<Rigidbody>(tornado, r => { r.isKinematic = true; r.useGravity = false; });
			Add<TapToMoveSimple>(tornado, t => t.tapOnLayer = 1 << 9);
			// The five storm systems are stacked one unit apart, at y 3 to 7, by their index k.
			ParticleSystem[] storm = new[] { "HeatHaze", "Rain", "StormClouds", "ColdFront", "Hail" }
				.Select((n, k) => Add<ParticleSystem>(Obj(n, new Vector3(0, 3 + k, 0), tornado.transform))).ToArray();
			// Rain and hail fall.
			storm[1].transform.localRotation = storm[4].transform.localRotation = Quaternion.Euler(90, 0, 0);
			// Index 1 is Rain, so the hose force is attached to the rain system.
			Add<WaterHoseParticles>(storm[1].gameObject, w => w.force = 0.3f);
			ParticleSystem thunder = Add<ParticleSystem>(Obj("Thunder", new Vector3(0, 8, 0), tornado.transform));
			GameObject funnel = Obj("Funnel", tornado.transform);
			Add<Animation>(funnel, a => a.AddClip(new AnimationClip("ForceAnimation", 3), "ForceAnimation"));
			AnimationHandler funnelAnim = Add<AnimationHandler>(funnel);
			// The funnel dust starts playing before the funnel is deactivated further down.
			ParticleSystem funnelDust = Add<ParticleSystem>(funnel);
			funnelDust.Play();
			// The vortex (made before the phases it encloses, so its catch reaches a body first).
			GameObject vortex = Obj("Vortex", new Vector3(0, 6, 0), funnel.transform);
			vortex.tag = "Tornado";
			vortex.transform.localScale = new Vector3(6, 12, 6);
			Add<BoxCollider>(vortex, c => c.isTrigger = true);
			// The vortex body ignores gravity, and its angular velocity is capped at 1.
			Add<Rigidbody>(vortex, r => { r.useGravity = false; r.maxAngularVelocity = 1; });
			Add<TwisterCoriolis>(vortex, c => c.eulerAngleVelocity = new Vector3(0, 5, 0));
			Add<TwisterPhase>(vortex);
			Transform[] phases = new Transform[3];
			for (int k = 0; k < 3; k++) {
				// The three trigger phases are 2 by 3 by 2 boxes at y 2, 5 and 8. Phase 0 takes
				// the enter component and phases 1 and 2 take the exit component.
				GameObject p = Obj(k.ToString(), new Vector3(0, 2 + 3 * k, 0), funnel.transform);
				p.transform.localScale = new Vector3(2, 3, 2);
				p.transform.localRotation = Quaternion.Euler(-90, 0, 0);
				Add<BoxCollider>(p, c => c.isTrigger = true);
				if (k == 0) Add<EnterTwisterPhase>(p); else Add<ExitTwisterPhase>(p);
				// The array is handed to each cow's InteractTriggerTwister, so it must be filled
				// before the cows are built.
				phases[k] = p.transform;
			}
			GameObject twister = Obj("Twister", new Vector3(0, 1, 0), funnel.transform);
			Add<Rigidbody>(twister, r => r.isKinematic = true);
			// The mask 1 << 8 (256) is layer 8, the layer the cows, car and tanker are set to.
			// Both twister parts use negative blast forces, -4 at radius 6 and -3 at radius 5.
			Add<Twister>(twister, t => { t.blastForce = -4; t.blastRadius = 6; t.reactiveLayer = 1 << 8; });
			GameObject top = Obj("TwisterTop", new Vector3(0, 9, 0), funnel.transform);
			Add<Rigidbody>(top, r => r.isKinematic = true);
			Add<TwisterTrigger>(top, t => { t.blastForce = -3; t.blastRadius = 5; t.reactiveLayer = 1 << 8; });
			// The point force has magnitude 4, with falloff between distances 2 and 8.
			PointForce suction = Add<PointForce>(funnel, p => { p.Magnitude = 4; p.FalloffMode = FalloffModes.MinMax; p.FalloffMin = 2; p.FalloffMax = 8; });
			ForceManager forces = Add<ForceManager>(funnel, f => {
				f.ForceGenerators = new ForceGenerator[] { suction };
				f.ForceGeneratorTransforms = new[] { funnel.transform };
				// The mask lists are empty arrays rather than null.
				f.ForceMasks = new ForceMask[0];
				f.ForceMaskTransforms = new Transform[0];
			});
			// The funnel is switched off only after everything under it is built, so its vortex,
			// phases and twister all start inactive with it.
			funnel.SetActive(false);
			Tornado tornadoControl = Add<Tornado>(tornado, t => { t.tornadoAnimHandler = funnelAnim; t.tornadoParticle = funnelDust; t.stormParticles = storm; t.thunder = thunder; });

			// The farm's loose bodies: cows the twister catches, a car and a tanker with force triggers.
			GameObject Cow(string name, Vector3 at) {
				GameObject c = Box(name, at, Vector3.one, m);
				c.tag = "MovableObject";
				c.layer = 8;
				Add<Rigidbody>(c, r => { r.mass = 3; r.drag = 0.5f; });
				Add<Item>(c);
				Add<ObjectInsideTwister>(c);
				Add<InteractTriggerTwister>(c, t => t.twister = phases);
				// Speed eases toward a cap of 8, with an ease amount of 0.25, and spin is capped
				// at 6.
				Add<LimitVelocity>(c, l => { l.LimitMode = LimitVelocityModes.Ease; l.MaxVelocity = 8; l.EaseAmount = 0.25f; });
				Add<LimitAngularVelocity>(c, l => l.MaxAngularVelocity = 6);
				Add<OrientToVelocity>(c);
				ParticleSystem dust = Add<ParticleSystem>(Obj(name + "Dust", c.transform));
				TriggerAction trail = Add<PlayParticlesTriggerAction>(c, a => a.Particles = dust);
				// The dust trail fires again each time speed is at least 6, because
				// ContinuallyTrigger is set.
				Add<VelocityTrigger>(c, v => { v.UseMinVelocity = true; v.MinVelocity = 6; v.ContinuallyTrigger = true; v.TriggerActions = new[] { trail }; });
				// The twister spins a cow it swirls.
				ParticleSystem spin = Add<ParticleSystem>(Obj(name + "Spin", c.transform));
				TriggerAction spinOn = Add<PlayParticlesTriggerAction>(c, a => a.Particles = spin), spinOff = Add<StopParticlesTriggerAction>(c, a => a.Particles = spin);
				// Spin particles start at an angular velocity of at least 3 and stop at 1 or
				// below. Between 1 and 3 neither trigger fires, so the particles keep their last
				// state.
				Add<AngularVelocityTrigger>(c, v => { v.UseMinAngularVelocity = true; v.MinAngularVelocity = 3; v.TriggerActions = new[] { spinOn }; });
				Add<AngularVelocityTrigger>(c, v => { v.UseMaxAngularVelocity = true; v.MaxAngularVelocity = 1; v.TriggerActions = new[] { spinOff }; });
				return c;
			}
			// The cows stand at (4, -3) and (7, -6) on the board, resting on the ground at y 0.5.
			GameObject cow1 = Cow("Cow1", new Vector3(4, 0.5f, -3)), cow2 = Cow("Cow2", new Vector3(7, 0.5f, -6));

			GameObject car = Box("Car", new Vector3(-6, 0.5f, -3), new Vector3(1, 1, 2), m);
			car.layer = 8;
			Add<Rigidbody>(car, r => r.drag = 0.5f);
			AudioSource skid = Add<AudioSource>(car, a => { a.clip = Clip("skid"); a.loop = true; });
			GameObject wreck = Obj("CarWreck", car.transform);
			Add<Renderer>(wreck);
			wreck.SetActive(false);
			Add<SwapDestructableObj>(car, s => s.destroyed = wreck);
			Add<LimitVelocity>(car, l => l.MaxVelocity = 12);
			TriggerAction skidOn = Add<PlaySoundTriggerAction>(car, a => a.Sound = skid), skidOff = Add<StopSoundTriggerAction>(car, a => a.Sound = skid);
			TriggerAction crash = Add<SendMessageTriggerAction>(car, a => { a.MessageTarget = car; a.Message = "Swap"; });
			// The skid sound starts at speed 3 or more and stops at 1 or less, leaving the same
			// kind of gap as the cow spin.
			Add<VelocityTrigger>(car, v => { v.UseMinVelocity = true; v.MinVelocity = 3; v.TriggerActions = new[] { skidOn }; });
			Add<VelocityTrigger>(car, v => { v.UseMaxVelocity = true; v.MaxVelocity = 1; v.TriggerActions = new[] { skidOff }; });
			// A velocity change of at least 1.5 over a span of 5 sends "Swap" to the car itself,
			// whose SwapDestructableObj holds the wreck.
			Add<VelocityChangeTrigger>(car, v => { v.CalculationSpan = 5; v.UseMinVelocityChange = true; v.MinVelocityChange = 1.5f; v.TriggerActions = new[] { crash }; });

			GameObject tanker = Box("Tanker", new Vector3(-6, 0.5f, -6), new Vector3(1, 1, 2), m);
			tanker.layer = 8;
			Rigidbody tankerBody = Add<Rigidbody>(tanker, r => r.drag = 0.5f);
			// The fire is a sibling under the marker at the tanker's position, not its child, so
			// disabling or destroying the tanker leaves it in place.
			GameObject fire = Obj("Fire", new Vector3(-6, 1, -6), m);
			ParticleSystem flames = Add<ParticleSystem>(fire);
			AudioSource boom = Add<AudioSource>(fire, a => a.clip = Clip("explosion", 2));
			Rigidbody[] thrown = { car.GetComponent<Rigidbody>(), cow1.GetComponent<Rigidbody>(), cow2.GetComponent<Rigidbody>() };
			// In order, the blast actions are: push the thrown bodies out to a distance of 6, play
			// the flames, play the boom, and disable and destroy the tanker.
			TriggerAction[] blast = {
				Add<SpawnExplosionTriggerAction>(tanker, e => { e.SpawnPoint = tanker.transform; e.Rigidbodies = thrown; e.RigidbodyTransforms = thrown.Select(r => r.transform).ToArray(); e.EndDistance = 6; }),
				Add<PlayParticlesTriggerAction>(tanker, a => a.Particles = flames),
				Add<PlaySoundTriggerAction>(tanker, a => a.Sound = boom),
				Add<DisableObjectTriggerAction>(tanker, d => { d.TriggerRenderer = tanker.GetComponent<Renderer>(); d.TriggerRigidBody = tankerBody; d.TriggerCollider = tanker.GetComponent<Collider>(); d.DestroyGameObject = tanker; }),
			};
			// The blast fires once, at the second counted collision.
			Add<CollisionCountTrigger>(tanker, t => { t.UseMinTriggerCount = true; t.MinTriggerCount = 2; t.TriggerOnce = true; t.TriggerActions = blast; });
			// The forces' body lists are filled here rather than in the setter, because the car,
			// cows and tanker did not exist when the ForceManager was made. The result is four
			// bodies, the tanker last.
			forces.Rigidbodies = thrown.Append(tankerBody).ToArray();
			forces.RigidbodyTransforms = forces.Rigidbodies.Select(r => r.transform).ToArray();

			// The board's edge: bodies thrown onto it are gone.
			for (int k = 0; k < 4; k++) {
				// The ground spans -10 to 10, so these 1-thick walls sit at ±10.5, just outside
				// it. At 22 long they also cover the corners. k 0 and 1 are the x edges; k 2 and 3
				// are the z edges.
				Vector3 at = k < 2 ? new Vector3(k == 0 ? -10.5f : 10.5f, 0.5f, 0) : new Vector3(0, 0.5f, k == 2 ? -10.5f : 10.5f);
				Add<DestroyObjectOnCollision>(Box("Edge" + k, at, k < 2 ? new Vector3(1, 1, 22) : new Vector3(22, 1, 1), m), d => d.forceManager = forces);
			}

			// Houses scattered behind the origin; each swaps to its ruins.
			GameObject house = Engine.Prefab(() => {
				// The house is a 1-unit box with inactive ruins, which its SwapDestructableObj
				// swaps to, and a vane turning at speed 90.
				GameObject h = Box("House", Vector3.zero, Vector3.one);
				GameObject ruins = Obj("Ruins", h.transform);
				Add<Renderer>(ruins);
				ruins.SetActive(false);
				Add<SwapDestructableObj>(h, s => s.destroyed = ruins);
				Add<Rotate>(Obj("Vane", new Vector3(0, 0.7f, 0), h.transform), r => r.speed = 90);
				return h;
			});
			Transform field = Obj("HouseField", new Vector3(0, 0, 5), m).transform;
			Add<Spawner>(Obj("Houses", new Vector3(0, 0.5f, 0), m), s => {
				// The mask 1 | 1 << 8 (257) checks layers 0 and 8. Five houses are placed within
				// radius 4 of the field at z 5.
				s.prefab = house; s.spawnCenter = field; s.checkCollisionOnLayer = 1 | 1 << 8;
				s.numObjToSpawn = 5; s.spawnCircleRadius = 4; s.scaleFactor = 1;
			});

			// The farm's look: pond and boat, trees and clouds facing the camera, a bird, a windmill, chimney smoke.
			GameObject Look(string name, Vector3 at) {
				GameObject go = Obj(name, at, m);
				Add<Renderer>(go, r => r.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name });
				return go;
			}
			GameObject pond = Look("Pond", new Vector3(-6, 0.01f, 6));
			// The pond is only 0.02 thick and centred at y 0.01, so it lies flat on the ground's
			// top.
			pond.transform.localScale = new Vector3(4, 0.02f, 3);
			Add<ScrollUV>(pond, s => { s.direction = new Vector2(1, 0.5f); s.speed = 0.05f; });
			Add<BobbingBoat>(Look("Boat", new Vector3(-6, 0, 6)));
			Add<TreeLookAt>(Look("Tree1", new Vector3(8, 1.5f, 8)));
			Add<TreeLookAt>(Look("Tree2", new Vector3(-8, 1.5f, -8)));
			foreach (GameObject cloud in new[] { Look("Cloud1", new Vector3(-4, 9, 4)), Look("Cloud2", new Vector3(5, 10, 2)) }) {
				Add<LookAtCam>(cloud);
				Add<SetRenderQueue>(cloud);
			}
			// The bird crosses from x -9 to 9 at height 6 and z 8, over a duration of 20.
			Add<translateMe>(Look("Bird", new Vector3(-9, 6, 8)), t => { t.valueIn = new Vector3(-9, 6, 8); t.valueOut = new Vector3(9, 6, 8); t.duration = 20; });
			GameObject rotor = Look("Rotor", new Vector3(8, 3, 0));
			Add<Rigidbody>(rotor, r => { r.useGravity = false; r.angularDrag = 0; });
			// The rotor has no gravity and no angular drag. It is given 90 on z and capped at 180.
			Add<RigidbodyHelper>(rotor, h => { h.AngularVelocity = new Vector3(0, 0, 90); h.SetMaxAV = true; h.MaxAngularVelocity = 180; });
			GameObject smoke = Obj("ChimneySmoke", new Vector3(-3, 2, 8), m);
			Add<ParticleSystem>(smoke);
			Add<AudioSource>(smoke);
			Add<SmokeParticles>(smoke, s => s.extinguishSounds = new[] { Clip("hiss1"), Clip("hiss2") });
			Add<ParticleSystemMultiplier>(smoke, p => p.multiplier = 0.5f);

			Add<GameCtrl>(Obj("GameCtrl"), g => {
				g.panelButtons = panel; g.panelActionSprite = actionPanel; g.labelTime = label; g.bkgTime = bkgTime; g.tweenResult = result;
				g.NGUICam = uiCam; g.origin = originControl; g.tornado = tornadoControl; g.sun = sun; g.stormSunColor = Color.gray;
				// The effect names are the same six element strings used to name the audio set's
				// first six clips.
				g.wrongPlaceClip = Clip("wrong"); g.chargedClip = Clip("charged"); g.repairMagicClip = Clip("magic"); g.clipEffect = elements;
				g.Indicator = Add<ParticleSystem>(Obj("Indicator")); g.magicParticle = Add<ParticleSystem>(Obj("MagicParticle"));
				// The highlight is a yellow; the normal colour is white.
				g.normal = Color.white; g.highLight = new Color(1, 0.92f, 0.016f);
			});
		}
	}
}
