// The host's part of running the game: it loads the scene through the player loop, runs frames,
// takes the commands of the start and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using TMPro;
using Spine.Unity;

public class Host {
	public readonly Scene scene;
	public bool Quit { get { return Application.quitRequested; } }

	public Host() {
		scene = new Scene();
		// The scene constructor has already built every object before Load runs, and one frame is
		// run before Program prints the first screen.
		PlayerLoop.Load();
		PlayerLoop.Frame();
	}

	/// <summary>Runs n frames of 1/60 s, fewer when the game quits.</summary>
	public void Frames(int n) {
		// The loop stops as soon as the game asks to quit, so "wait 600" can run fewer than 600
		// frames.
		for(int i = 0; i < n && !Quit; i++) {
			// The logo animation is read before and after each frame, and a change is printed with
			// the time since this call began. For example, a change during the 30th frame (i = 29)
			// prints "0.50 s" with 1/60 s frames.
			string before = LogoAnim();
			PlayerLoop.Frame();
			if(LogoAnim() != before) {
				Console.WriteLine(F("{0:0.00} s: logo {1}", (i + 1) * Time.frameTime, LogoAnim()));
			}
		}
	}

	private string LogoAnim() {
		// uiObjects[9] is the logo. The loop ends at once if the logo is inactive; otherwise it
		// returns the animation of the first active character that has a current track, or "" if
		// there is none.
		Transform logo = scene.game.uiObjects[9].transform;
		for(int i = 0; logo.gameObject.activeSelf && i < logo.childCount; i++) {
			Spine.TrackEntry e = logo.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.current;
			if(logo.GetChild(i).gameObject.activeSelf && e != null) {
				return e.animationName;
			}
		}
		return "";
	}

	/// <summary>Carries out one command; returns what went wrong, or null.</summary>
	public string Do(string line) {
		// Runs of spaces are dropped, so "  wait   5" becomes ["wait", "5"].
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) {
			return null;
		}
		switch(w[0]) {
			case "wait":
				// "wait" with no count runs a single frame.
				Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
				return null;
			case "Escape":
				// The key is released and then one frame is run, so the game sees the release
				// before the next command.
				Input.ReleaseKey(KeyCode.Escape);
				Frames(1);
				return null;
			case "tilt":
				// Only x of the tilt is set. Neither "tilt" nor "touch" advances time, so a
				// following "wait" is needed for the game to react.
				Input.acceleration = new Vector3(Number(w[1]), 0f, 0f);
				return null;
			case "touch":
				Input.Touch(true, Number(w[1]));
				return null;
			case "release":
				// Release keeps the pointer where the last touch left it.
				Input.Touch(false, Input.mousePosition.x);
				return null;
		}
		// Objects are tried in the order of scene.buttons, and the first one that declares a
		// public method with the command's name handles it. DeclaredOnly keeps inherited
		// MonoBehaviour methods from matching.
		foreach(MonoBehaviour b in scene.buttons) {
			MethodInfo m = b.GetType().GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if(m == null) {
				continue;
			}
			ParameterInfo[] ps = m.GetParameters();
			if(w.Length - 1 > ps.Length) {
				return "too many arguments for " + w[0];
			}
			object[] args = new object[ps.Length];
			for(int i = 0; i < ps.Length; i++) {
				if(i + 1 < w.Length) {
					// Each word is converted to the parameter's type with the invariant culture,
					// so "LoadGame cloud" calls SaveGameScr.LoadGame("cloud"). Parameters left
					// without a word take their default value, or the command is refused.
					args[i] = Convert.ChangeType(w[i + 1], ps[i].ParameterType, CultureInfo.InvariantCulture);
				}else if(ps[i].HasDefaultValue) {
					args[i] = ps[i].DefaultValue;
				}else {
					return "missing argument " + ps[i].Name + " for " + w[0];
				}
			}
			m.Invoke(b, args);
			return null;
		}
		return "unknown command: " + w[0];
	}

	/// <summary>The screen: each active UI element, and during a run the world.</summary>
	public string ScreenText() {
		StringBuilder sb = new StringBuilder();
		GameObject[] ui = scene.game.uiObjects;
		for(int i = 0; i < ui.Length; i++) {
			// uiObjects[3] and uiObjects[23] are the same object. IndexOf finds it at 3, so it is
			// printed once as [3] and skipped at 23.
			if(!ui[i].activeSelf || Array.IndexOf(ui, ui[i]) != i) {
				continue;
			}
			sb.Append("[" + i + "] " + ui[i].name);
			Describe(ui[i].transform, sb);
			// Only element 31, the clouds, gets its children's x positions.
			for(int c = 0; i == 31 && c < ui[i].transform.childCount; c++) {
				sb.Append(F(" | cloud x {0:0}", ui[i].transform.GetChild(c).position.x));
			}
			sb.AppendLine();
		}
		// An active hp element is taken to mean a run is on; only then are the character, camera,
		// traps and drops printed.
		if(ui[2].activeSelf) {
			PersControll p = scene.pers;
			sb.AppendLine(F("pers {0} speed {1:0} hp {2:0.#} lives {3}{4} anim {5}", p.transform.position, p.persCurrentSpeed, p.persHP, p.persLives, p.persDeath ? " dead" : "", p.sAnim.AnimationState.current.animationName));
			sb.AppendLine(F("camera y {0:0}", scene.camObj.transform.position.y));
			foreach(Transform t in Active(scene.trapCont)) {
				TrapScr ts = t.GetComponent<TrapScr>();
				sb.Append(F("trap {0} {1} at {2}", ts.trapType, t.GetComponent<SpriteRenderer>().sprite.name, t.position));
				// Part positions from activeChilds are listed only for trap types 10, 12 and 14.
				foreach(Transform part in ts.trapType == 10 || ts.trapType == 12 || ts.trapType == 14 ? ts.activeChilds : new List<Transform>()) {
					sb.Append(" " + part.position);
				}
				sb.AppendLine(ts.hittedRotationDir != 0 ? " spinning away" : "");
			}
			foreach(Transform t in Active(scene.dropCont)) {
				sb.AppendLine("drop at " + t.position);
			}
		}
		return sb.ToString();
	}

	// The texts and the skeleton animation of an element and its active children
	private static void Describe(Transform t, StringBuilder sb) {
		TextMeshProUGUI text = t.GetComponent<TextMeshProUGUI>();
		// Empty texts are skipped, and the name prefix is left out for children named "text".
		if(text != null && text.text != string.Empty) {
			sb.Append(" | " + (t.name == "text" ? "" : t.name + ": ") + text.text);
		}
		SkeletonGraphic skel = t.GetComponent<SkeletonGraphic>();
		if(skel != null && skel.AnimationState.current != null) {
			sb.Append(" | " + t.name + " " + skel.AnimationState.current.animationName);
		}
		Animator animator = t.GetComponent<Animator>();
		if(animator != null && animator.playing) {
			sb.Append(" | " + animator.state);
		}
		UnityEngine.UI.Button button = t.GetComponent<UnityEngine.UI.Button>();
		if(button != null && !button.enabled) {
			sb.Append(" | disabled");
		}
		// Only active children are visited, so an inactive child hides its whole subtree.
		for(int i = 0; i < t.childCount; i++) {
			if(t.GetChild(i).gameObject.activeSelf) {
				Describe(t.GetChild(i), sb);
			}
		}
	}

	private static IEnumerable<Transform> Active(GameObject cont) {
		for(int i = 0; i < cont.transform.childCount; i++) {
			if(cont.transform.GetChild(i).gameObject.activeSelf) {
				yield return cont.transform.GetChild(i);
			}
		}
	}

	private static float Number(string s) {
		// The invariant culture makes "0.5" parse the same on every system locale; F formats
		// numbers the same way.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	private static string F(string format, params object[] args) {
		return string.Format(CultureInfo.InvariantCulture, format, args);
	}
}
