// The scenes before the AR content: permission, dtm, country, menu, switcher and loader.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// These names are used as the DTM image targets, as the loader's marker and trackable
		/// names, and as the scenes those markers load. They must stay equal to the scene names
		/// registered in Register.
		/// </summary>
		static readonly string[] markers = { "tornado", "earthquake", "volcano", "restless" };

		static void PermissionScene() {
			// This is the first link of the start chain, which runs permission, dtm, country,
			// menu, switcher, loader and then a marker's scene.
			Add<permissionController>(Obj("permission"), p => p.sceneToLoad = "dtm");
		}

		static void DtmScene() {
			// The controller gets every marker name as an image target and moves on to the country
			// scene.
			Add<DMController>(Obj("DTM"), d => {
				d.imageTargets = markers;
				d.mainSceneToLoad = "country";
				d.addScoreURL = "http://stats.disasters.local/addscore?mode=session";
				d.appName = "disasters";
			});
		}

		static void CountryScene() {
			Cam("Camera", "MainCamera", new Vector3(0, 0, -10));
			Add<ScreenCtrl>(Obj("ScreenCtrl"));
			GameObject country = Obj("country");
			CountryDetection detection = Add<CountryDetection>(country, c => { c.sceneToLoad = "menu"; c.countryData = country.GetComponent<CountryData>(); });
			// The globe sits at z 5, in front of the camera at z -10. The pin is offset -1.05 on
			// the locator's z axis, just outside a unit-radius surface on the side facing the
			// camera.
			GameObject globe = Obj("globe", new Vector3(0, 0, 5));
			Add<Renderer>(globe);
			GameObject locator = Obj("locator", globe.transform);
			Add<Renderer>(Obj("pin", new Vector3(0, 0, -1.05f), locator.transform));
			// Both the locator and the display read the same CountryDetection, so where the pin
			// sits and what is shown come from one source.
			Add<PlaceLocatorOnGlobe>(locator, p => { p.countryDetection = detection; p.updateAutomatically = true; p.smoothMovement = true; });
			SingleGUIStyle label = Add<SingleGUIStyle>(Obj("labelStyle"));
			SingleGUIStyle field = Add<SingleGUIStyle>(Obj("inputfieldStyle"));
			GameObject display = Obj("displayCountry");
			LoadingIndicator spinner = Add<LoadingIndicator>(Obj("loadingIndicator"), l => l.loadingIndicatorTex = new Texture2D(32, 32) { name = "loadingIndicator" });
			Add<DisplayCountry>(display, d => {
				d.countryDetection = detection;
				d.labelStyle = label;
				d.inputfieldStyle = field;
				d.loadingIndicator = spinner;
				d.vignette = Art("vignette");
			});
		}

		static void MenuScene() {
			Cam("UICamera", "NGUICamera", new Vector3(0, 0, -1000), true);
			GameObject atlas = Obj("GameAtlas");
			// The menu's switch gets only an atlas, with no font, unlike the loader's and the AR
			// scenes' switches.
			Add<mainMenuResolutionSwitchController>(Obj("resolutionSwitch"), r => {
				r.ReferenceAtlas = Add<UIAtlas>(atlas);
				r.SDAtlasName = r.HDAtlasName = r.SHDAtlasName = "GameAtlas";
				r.screenWidthLabel = Add<UILabel>(Obj("screenWidth"));
				r.screenHeightLabel = Add<UILabel>(Obj("screenHeight"));
			});
			GameObject language = Obj("languageSelection");
			// Each site field gets a string made by Site from a short region code. These are the
			// language choices for the object the menuController receives as languageSelection.
			Add<websiteSelection>(language, w => {
				w.UnitedKingdomSite = Site("uk"); w.CzechSite = Site("cz"); w.DanishSite = Site("dk"); w.GermanSite = Site("de");
				w.AustralianSite = Site("au"); w.LatinAmericanSite = Site("latam"); w.MexicanSite = Site("mx"); w.FinnishSite = Site("fi");
				w.FrenchSite = Site("fr"); w.HungarianSite = Site("hu"); w.ItalianSite = Site("it"); w.JapaneseSite = Site("jp");
				w.KoreanSite = Site("kr"); w.MalaySite = Site("my"); w.DutchSite = Site("nl"); w.PolishSlovacSite = Site("pl");
				w.ThaiSite = Site("th"); w.TurkishSite = Site("tr"); w.CanadianSite = Site("ca"); w.TaiwanSite = Site("tw");
				w.NorwaySite = Site("no"); w.BrazilSite = Site("br"); w.SpanishSite = Site("es");
			});
			Add<languageSelector>(language, l => {
				// The menu buttons are made by the Button helper below: plain sprites named after
				// themselves, with no collider or UIButton.
				l.play = Button("play"); l.howTo = Button("howTo"); l.getTheBook = Button("getTheBook");
				l.tryTheApp = Button("tryTheApp"); l.buyTheBook = Button("buyTheBook");
			});
			GameObject menu = Obj("menu");
			Add<AudioSource>(menu);
			Add<menuController>(menu, m => {
				m.thunder = Clip("thunder", 2f);
				m.sceneToLoad = "switcher";
				// The marker texture is a blank 64 by 64 image.
				m.markerFile2 = new Texture2D(64, 64) { name = "marker" };
				m.languageSelection = language;
			});
		}

		/// <summary>
		/// The region code becomes the first part of the host name in the built string.
		/// </summary>
		static string Site(string region) { return "http://" + region + ".books.local/"; }
		static UISprite Button(string name) { return Add<UISprite>(Obj(name), s => s.spriteName = name); }

		static void SwitcherScene() {
			// This is the link from the menu to the AR loader.
			Add<cameraEnabler>(Obj("switcher"), c => c.sceneToLoad = "loader");
		}

		static void LoaderScene() {
			Cam("ARCamera", "MainCamera", new Vector3(0, 10, -10)).transform.LookAt(Vector3.zero);
			Cam("UICamera", "NGUICamera", new Vector3(0, 0, -1000), true);
			GameObject atlas = Obj("GameAtlas"), font = Obj("GameFont");
			Add<NewResolutionSwitchController>(Obj("resolutionSwitch"), r => {
				r.ReferenceAtlas = Add<UIAtlas>(atlas);
				r.ReferenceFont = Add<UIFont>(font);
				r.SDAtlasName = r.HDAtlasName = r.SHDAtlasName = "GameAtlas";
				r.SDFontName = r.HDFontName = r.SHDFontName = "GameFont";
				r.screenWidthLabel = Add<UILabel>(Obj("screenWidth"));
				r.screenHeightLabel = Add<UILabel>(Obj("screenHeight"));
			});
			// The four markers are spread along x at 3i - 4.5, giving -4.5, -1.5, 1.5 and 4.5,
			// centred on the origin.
			for (int i = 0; i < markers.Length; i++) {
				string name = markers[i];
				GameObject marker = Obj(name + "Marker", new Vector3(i * 3 - 4.5f, 0, 0));
				Add<Vuforia.TrackableBehaviour>(marker, t => t.TrackableName = name);
				// Each handler loads the scene named after its own marker, so finding the tornado
				// marker loads the tornado scene.
				Add<LoaderTrackableEventHandler>(marker, l => l.sceneToLoad = name);
				// Hidden until the camera finds the marker.
				GameObject content = Box(name + "Content", new Vector3(0, 0.5f, 0), Vector3.one, marker.transform);
				// Both the renderer and the collider are switched off, so the content can neither
				// be seen nor hit until both are switched back on.
				content.GetComponent<Renderer>().enabled = false;
				content.GetComponent<Collider>().enabled = false;
			}
		}
	}
}
