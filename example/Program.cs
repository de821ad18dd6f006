// The start: plays the engine's part. It loads the scene named on the command line (the first
// scene by default), runs the frame loop and feeds the typed input lines to the game (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		/// <summary>
		/// One simulated frame is 1/30 s. Every command that advances time moves in steps of this
		/// size.
		/// </summary>
		const float Frame = 1f / 30f;
		/// <summary>
		/// This is the last position of the single finger. It lets hold, move and up continue from
		/// where down or tap left off, without new coordinates.
		/// </summary>
		static Vector2 finger;

		public static int Main(string[] args) {
			// The phone: its system language and screen, e.g. --language Korean --screen 480x800.
			string scene = "permission";
			// Any argument that is not an option becomes the scene name, and the last one wins. A
			// bad language or screen value throws here, outside the loop's catch.
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--language" && i + 1 < args.Length) Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i]);
				else if (args[i] == "--screen" && i + 1 < args.Length) {
					string[] size = args[++i].Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
				}
				else scene = args[i];
			}
			Engine.realTime = true;
			Scenes.Register();
			Engine.LoadScene(scene);
			// One frame is stepped after loading, before any input is read.
			Engine.Step(Frame);
			string line;
			while (!Engine.quit && (line = Console.ReadLine()) != null) {
				string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				// Blank lines and lines starting with # are skipped.
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				try { Command(w); }
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
					Console.WriteLine("? " + line + " (" + e.Message + ")");
				}
			}
			return 0;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one typed input line.</summary>
		public static void Command(string[] w) {
			switch (w[0]) {
				// wait returns without the shared trailing step, because Engine.Run is given the
				// frame size itself.
				case "wait": Engine.Run(F(w[1]), Frame); return;
				case "load": Engine.LoadScene(w[1]); break;
				case "tap":
					Touch(F(w[1]), F(w[2]), TouchPhase.Began);
					Touch(F(w[1]), F(w[2]), TouchPhase.Ended);
					return;
				case "down": Touch(F(w[1]), F(w[2]), TouchPhase.Began); return;
				case "hold":
					// This sends about seconds / Frame stationary touches at the last finger
					// position, each followed by a frame. The float sum can add or drop one; hold
					// 0.1 gives three or four.
					for (float t = 0; t < F(w[1]); t += Frame) Touch(finger.x, finger.y, TouchPhase.Stationary);
					return;
				case "move": {
					Vector2 from = finger, to = new Vector2(F(w[1]), F(w[2]));
					// The step count is the duration divided by Frame, truncated, with at least 1
					// and a default of one frame. For example, move 100 200 0.5 gives 15 moves,
					// starting one step past the old position and ending exactly at the target.
					int steps = Math.Max(1, (int)((w.Length > 3 ? F(w[3]) : Frame) / Frame));
					for (int i = 1; i <= steps; i++) {
						Vector2 p = Vector3.Lerp(from, to, (float)i / steps);
						Touch(p.x, p.y, TouchPhase.Moved);
					}
					return;
				}
				case "up": Touch(finger.x, finger.y, TouchPhase.Ended); return;
				case "pinch": {
					float from = F(w[1]), to = F(w[2]), cx = Screen.width / 2f, cy = Screen.height / 2f;
					// There are at least 2 steps, so Began and Ended land on separate frames. The
					// default 0.5 s gives 15 steps, which means 16 frames from i = 0 to 15. The
					// two arguments are the finger spacing, so each finger sits half of it from
					// the screen centre, as touches 0 and 1. finger is left unchanged.
					int steps = Math.Max(2, (int)((w.Length > 3 ? F(w[3]) : 0.5f) / Frame));
					for (int i = 0; i <= steps; i++) {
						float gap = Mathf.Lerp(from, to, (float)i / steps) / 2f;
						TouchPhase phase = i == 0 ? TouchPhase.Began : i == steps ? TouchPhase.Ended : TouchPhase.Moved;
						Engine.Touch(cx - gap, cy, phase, 0);
						Engine.Touch(cx + gap, cy, phase, 1);
						Engine.Step(Frame);
					}
					return;
				}
				case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
				case "type": Engine.Type(string.Join(" ", w.Skip(1))); break;
				case "press": {
					GameObject target = GameObject.Find(w[1]);
					// An optional fourth word names the sender object; otherwise the target is its
					// own sender. A UIToggle on the sender is flipped before the message, so the
					// receiver sees the new value.
					GameObject sender = w.Length > 3 ? GameObject.Find(w[3]) : target;
					if (target == null) { Console.WriteLine("? no object " + w[1]); return; }
					UIToggle toggle = sender != null ? sender.GetComponent<UIToggle>() : null;
					if (toggle != null) toggle.value = !toggle.value;
					target.SendMessage(w[2], sender, SendMessageOptions.DontRequireReceiver);
					break;
				}
				case "marker": {
					Vuforia.TrackableBehaviour marker = Scenes.Marker(w[1]);
					if (marker == null) { Console.WriteLine("? no marker " + w[1]); return; }
					// Any word other than "found" marks the marker as not found.
					marker.SetStatus(w[2] == "found" ? Vuforia.TrackableBehaviour.Status.TRACKED : Vuforia.TrackableBehaviour.Status.NOT_FOUND);
					break;
				}
				case "look": Scenes.Look(); return;
				case "quit": Engine.quit = true; return;
				default: Console.WriteLine("? unknown command " + w[0]); return;
			}
			// Commands that break out of the switch get one frame here. The ones that return have
			// already stepped, or do not need to.
			Engine.Step(Frame);
		}

		static void Touch(float x, float y, TouchPhase phase) {
			// The position is stored before the touch, so a later hold, move or up continues from
			// it.
			finger = new Vector2(x, y);
			Engine.Touch(x, y, phase);
			Engine.Step(Frame);
		}
	}
}
