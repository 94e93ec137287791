// Plays the game's scene from typed commands, one a line, in place of the Unity player.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {
	/// <summary>
	/// The session ends on Application.Quit, at end of input, or on "quit". A failing command only
	/// prints its exception message.
	/// </summary>
	public static void Main(string[] args) {
		Start(args.Contains("android"));
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			try {
				Do(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
	}

	public static void Start(bool android) {
		// With the invariant culture, string.Format in Vector3.ToString prints "1.50" with a dot
		// whatever the machine's locale is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Reset clears objects, prefs, input and the quit flag, so calling Start again begins from
		// an empty engine.
		Engine.Reset();
		Level.android = android;
		// Clearing the builders first makes index 0, which Lay(0) builds, always Level.Build.
		SceneManager.builders.Clear();
		SceneManager.builders.Add(Level.Build);
		SceneManager.Lay(0);
	}

	public static void Do(string line) {
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		// A missing word throws IndexOutOfRangeException, which Main catches and prints.
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		// The vector is words 2 to 4, after the command and the object name, as in "place Car 0 1
		// 5".
		Vector3 V() => new Vector3(F(2), F(3), F(4));
		GameManager manager = Find("GameManager")?.GetComponent<GameManager>();
		switch (w[0]) {
			case "run": for (int i = int.Parse(w[1]); i > 0 && !Application.quit; i--) Engine.Frame(); break;
			// A tap puts the name in held at once. GetButtonDown sees it during the next frame,
			// and EndFrame drops it from held at the end of that frame.
			case "key": case "press": case "click": Input.Press(w[0] == "click" ? "Mouse0" : w[1], false); break;
			case "hold": Input.Press(w[1], true); break;
			case "release": Input.held.Remove(w[1]); break;
			// The axis name may contain spaces. For example, "axis Mouse X 0.5" sets "Mouse X" to
			// 0.5.
			case "axis": Input.axes[string.Join(" ", w[1..^1])] = F(w.Length - 1); break;
			case "mouse": Input.mousePosition = new Vector3(F(1), F(2), 0); break;
			case "tilt": Input.acceleration = new Vector3(F(1), 0, 0); break;
			case "stick": Named("LeftJoystick").GetComponent<LeftJoystick>().inputVector = new Vector3(F(1), F(2), 0); break;
			case "ui": (typeof(GameManager).GetMethod(w[1]) ?? throw new ArgumentException("no button " + w[1])).Invoke(manager, null); break;
			// The first word names the field without its suffix. For example, "slider Quality 2"
			// sets QualitySlider.value to 2.
			case "slider": ((Slider)typeof(GameManager).GetField(w[1] + "Slider").GetValue(manager)).value = F(2); break;
			case "place": Named(w[1]).transform.position = V(); break;
			case "push": Named(w[1]).GetComponent<Rigidbody>().velocity = V(); break;
			case "play": Named(w[1]).GetComponent<Animator>().Play(w[2]); break;
			case "show": if (w.Length == 1) ShowGame(); else Show(Named(w[1])); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	/// <summary>
	/// Find searches in creation order and includes inactive objects. Bomb and Bullet are not in
	/// Engine.objects, so it cannot find them.
	/// </summary>
	public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }

	static GameObject Named(string name) {
		return Find(name) ?? throw new ArgumentException("no object named " + name);
	}

	static void ShowGame() {
		Console.WriteLine($"time={Time.time} timeScale={Time.timeScale} volume={AudioListener.volume} quality={QualitySettings.GetQualityLevel()}");
		foreach (var pref in PlayerPrefs.prefs)
			Console.WriteLine($"  {pref.Key}={pref.Value}");
	}

	static void Show(GameObject o) {
		Console.WriteLine($"{o.name} active={o.activeSelf} layer={o.layer} position={o.transform.position} parent={Text(o.transform.parent)}");
		// DeclaredOnly lists only each component class's own public members, so inherited ones
		// such as Behaviour.enabled are not shown.
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		foreach (Component c in o.components) {
			var fields = c.GetType().GetFields(flags).Select(f => $" {f.Name}={Text(f.GetValue(c))}");
			var properties = c.GetType().GetProperties(flags).Select(p => $" {p.Name}={Text(p.GetValue(c))}");
			Console.WriteLine("  " + c.GetType().Name + string.Concat(fields.Concat(properties)));
		}
	}

	static string Text(object value) {
		// Unity objects print by name. Only a null reference prints "null", so a destroyed object
		// still prints its name.
		return value == null ? "null" : value is UnityEngine.Object u ? u.name : value.ToString();
	}
}
