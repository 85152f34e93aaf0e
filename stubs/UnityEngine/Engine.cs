// Stand-in for the Unity engine: the player loop that runs the scripts, time, input fed by the host,
// scene loading and the plain engine settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// What the Unity player does around the scripts; the host (example/) registers the scenes, loads
	/// the first one and runs the frames.
	/// </summary>
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static string scene;
		public static bool quit;
		internal static readonly List<Object> destroys = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingScene;
		internal static double clock;
		static int frame;

		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public double due;
			public int dueFrame;
		}

		// Replaces every object by the named scene's; statics and timeScale stay.
		public static void Load(string name) {
			pendingScene = null;
			if (!scenes.ContainsKey(name)) {
				Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject o in objects.ToList()) Remove(o);
			coroutines.Clear();
			destroys.Clear();
			scene = name;
			scenes[name]();
			Console.WriteLine("scene " + name + " loaded");
		}

		public static void Frame() {
			clock += Time.deltaTime;
			frame++;
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken).ToList()) {
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started).ToList()) {
				b.started = true;
				Call(b, "Start");
			}

			if (Time.timeScale > 0) {
				foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) body.Step();
			}

			foreach (MonoBehaviour b in behaviours) {
				if (b && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			}

			foreach (Coroutine c in coroutines.ToList()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (frame >= c.dueFrame && clock + 1e-4 >= c.due) Resume(c);
			}

			foreach (Object o in destroys.ToList()) {
				if (o is GameObject gameObject) objects.Where(d => d.transform.IsChildOf(gameObject.transform)).ToList().ForEach(Remove);
				else if (o is Component component) {
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
			}
			destroys.Clear();
			if (pendingScene != null) Load(pendingScene);
		}

		internal static void Resume(Coroutine c) {
			coroutines.Remove(c);
			try {
				if (!c.routine.MoveNext()) return;
			} catch (Exception e) {
				Console.WriteLine(e);
				return;
			}
			c.due = clock + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
			c.dueFrame = frame + 1;
			coroutines.Add(c);
		}

		// Calls the named method of each of the object's components, with the value when the method
		// takes one parameter; false when none has it.
		public static bool Message(GameObject target, string method, object value) {
			bool received = false;
			foreach (Component c in target.components.ToList()) received |= Call(c, method, value);
			return received;
		}

		static bool Call(Component c, string method, object value = null) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null) return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
			return true;
		}

		static void Remove(GameObject o) {
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
			objects.Remove(o);
		}
	}

	public static class Time {
		public static float timeScale { get; set; } = 1;
		/// <summary>
		/// Unity measures deltaTime from the real length of each frame; this stub gives every frame
		/// a fixed 0.02 seconds times timeScale, so a timeScale of 0 stops the clock.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
		public static float fixedDeltaTime => 0.02f;
		public static float time => (float)Engine.clock;
	}

	public static class Input {
		static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		// The host's part: what is held in the coming frame.
		public static void Feed(IEnumerable<string> buttons, Dictionary<string, float> axisValues) {
			heldBefore = held;
			held = new HashSet<string>(buttons);
			axes = axisValues;
		}

		/// <summary>
		/// Any name is accepted here: an axis the host never fed reads 0 and an unknown button is
		/// simply never held, where Unity throws for names missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && heldBefore.Contains(buttonName);
		public static bool GetMouseButtonDown(int button) => GetButtonDown("mouse" + button);
		public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
		public static bool GetMouseButtonUp(int button) => GetButtonUp("mouse" + button);
	}

	public enum CursorLockMode {
		None,
		Locked
	}

	public static class Cursor {
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public static class RenderSettings {
		public static Color ambientLight { get; set; }
		public static bool fog { get; set; }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		public static void Quit() {
			Console.WriteLine("quit");
			Engine.quit = true;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// Loaded at the end of the frame, as in Unity.
		public static void LoadScene(string sceneName) {
			Engine.pendingScene = sceneName;
		}
	}
}
