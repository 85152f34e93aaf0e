// The host's part: starts a scene and plays it from a frame script, one instruction a line (README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Button words a frame line may hold; mouse0 and mouse1 are what GetMouseButton(0) and (1)
	/// look up.
	/// </summary>
	static readonly string[] buttons = { "Jump", "LShift", "Cancel", "1", "2", "mouse0", "mouse1" };
	/// <summary>
	/// Axes are written as name=value; the Mouse ones are typed without a space and stored as
	/// "Mouse X" and "Mouse Y".
	/// </summary>
	static readonly string[] axes = { "Horizontal", "Vertical", "MouseX", "MouseY" };

	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : "MainScene");
		Play(Console.In);
	}

	public static void Start(string scene) {
		Scenes.Register();
		Engine.quit = false;
		Time.timeScale = 1;
		// Empties the held buttons, so the first frame line's buttons read as pressed down rather
		// than as carried over from an earlier script.
		Input.Feed(new string[0], new Dictionary<string, float>());
		Engine.Load(scene);
	}

	public static void Play(TextReader script) {
		string line;
		for (int number = 1; !Engine.quit && (line = script.ReadLine()) != null; number++) {
			// Text after '#' is dropped, so a blank or comment-only line gives no words and does
			// nothing.
			string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				if (words.Length > 0) Do(words);
			} catch (Exception) {
				Console.WriteLine("line " + number + " cannot be read: " + line);
			}
		}
	}

	// Every object of the scene, inactive ones too.
	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

	static void Do(string[] w) {
		switch (w[0]) {
			// Each side gets the other's collider; the stub physics never sends trigger messages
			// itself.
			case "enter": Touch(Find(w[1]), Find(w[2]), "OnTriggerEnter"); break;
			case "stay": Touch(Find(w[1]), Find(w[2]), "OnTriggerStay"); break;
			case "exit": Touch(Find(w[1]), Find(w[2]), "OnTriggerExit"); break;
			case "collide":
				Engine.Message(Find(w[1]), "OnCollisionEnter", new Collision());
				Engine.Message(Find(w[2]), "OnCollisionEnter", new Collision());
				break;
			case "particle": Engine.Message(Find(w[1]), "OnParticleCollision", Find(w[2])); break;
			case "call": Find(w[1]).SendMessage(w[2], w.Length > 3 ? float.Parse(w[3], CultureInfo.InvariantCulture) : null); break;
			case "show" when w.Length == 1:
				Console.WriteLine($"scene {Engine.scene} time {Value(Time.time)} timeScale {Value(Time.timeScale)} lockState {Cursor.lockState} visible {Cursor.visible} ambientLight {RenderSettings.ambientLight} fog {RenderSettings.fog}");
				break;
			case "show": Show(Find(w[1])); break;
			default: Frames(w); break;
		}
	}

	static void Touch(GameObject a, GameObject b, string message) {
		Engine.Message(b, message, a.GetComponent<Collider>());
		Engine.Message(a, message, b.GetComponent<Collider>());
	}

	/// <summary>
	/// For example "Jump Horizontal=0.5 x10" runs ten frames with Jump held and Horizontal at 0.5;
	/// Jump reads as pressed down only in the first of them, and only if the line before did not
	/// hold it.
	/// </summary>
	static void Frames(string[] words) {
		int count = 1;
		List<string> held = new List<string>();
		Dictionary<string, float> axisValues = new Dictionary<string, float>();
		foreach (string word in words) {
			string[] axis = word.Split('=');
			// x0 runs no frame; a bare x is not a count and ends in the FormatException.
			if (word[0] == 'x' && int.TryParse(word.Substring(1), out int n)) count = n;
			else if (axis.Length == 2 && axes.Contains(axis[0])) axisValues[axis[0].Replace("Mouse", "Mouse ")] = float.Parse(axis[1], CultureInfo.InvariantCulture);
			else if (buttons.Contains(word)) held.Add(word);
			else throw new FormatException(word);
		}
		for (int i = 0; i < count && !Engine.quit; i++) {
			Input.Feed(held, axisValues);
			Engine.Frame();
		}
	}

	static void Show(GameObject o) {
		Console.WriteLine($"{o.name} active {o.activeInHierarchy} tag {o.tag} layer {o.layer} position {o.transform.position} eulerAngles {o.transform.eulerAngles}");
		foreach (Component c in o.GetComponents<Component>()) {
			List<string> members = new List<string>();
			// The walk stops below Component, so the inherited name, gameObject and transform are
			// left out; a BoxCollider prints size, then isTrigger, then enabled.
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
				members.AddRange(t.GetFields(flags).Select(f => f.Name + " " + Value(f.GetValue(c))));
				members.AddRange(t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + " " + Value(p.GetValue(c))));
			}
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", members));
		}
	}

	/// <summary>
	/// The order of cases matters: Material comes before Object and float before IFormattable. A
	/// destroyed object prints null, and an array prints its length and last item, as "2 last
	/// step2" for the step clips.
	/// </summary>
	static string Value(object value) => value switch {
		Material m => m.shader.name,
		UnityEngine.Object o => o ? o.name : "null",
		float f => f.ToString("0.###", CultureInfo.InvariantCulture),
		Array a => a.Length + (a.Length > 0 ? " last " + Value(a.GetValue(a.Length - 1)) : ""),
		IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
		_ => value?.ToString() ?? "null"
	};
}
