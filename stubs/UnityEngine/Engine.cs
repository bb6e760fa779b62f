// Stand-in for the Unity engine: the frame loop, and the input, screen and clock that it keeps.
// The host sets what Input reads, and calls Engine.Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine {
	public enum KeyCode { Space, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5 }

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		public static Vector3 mousePosition; // pixels, from the bottom left
		public static bool[] mouseButtons = new bool[2];
		public static Touch[] touches = new Touch[0];
		internal static List<KeyCode> keysUp = new List<KeyCode>();
		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		// the key comes up in the next frame
		public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class Time {
		public static float deltaTime = 0.02f, time;
	}

	public static class Engine {
		internal static List<Object> destroyed = new List<Object>();

		// an empty scene, no input, the clock at nought
		public static void Clear() {
			GameObject.all.Clear();
			destroyed.Clear();
			Input.mousePosition = new Vector3();
			Input.mouseButtons = new bool[2];
			Input.touches = new Touch[0];
			Input.keysUp.Clear();
			Time.time = 0;
		}

		// Start for what has not started, Update, a physics step, OnGUI, then what Destroy marked goes
		public static void Frame() {
			Component[] all = GameObject.all.SelectMany(g => g.components).ToArray();
			foreach (Component c in all.Where(c => !c.started)) {
				c.started = true;
				Send(c, "Start", null);
			}
			foreach (Component c in all) {
				Send(c, "Update", null);
			}
			foreach (Rigidbody body in all.OfType<Rigidbody>()) {
				body.Step(Time.deltaTime);
			}
			GUI.drawn.Clear();
			foreach (Component c in all) {
				Send(c, "OnGUI", null);
			}
			GameObject.all.RemoveAll(g => destroyed.Contains(g));
			destroyed.Clear();
			Input.keysUp.Clear();
			Time.time += Time.deltaTime;
		}

		// a script's method of that name, with or without its parameter; what it throws is printed
		internal static void Send(Component c, string message, object arg) {
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + message + ": " + e.InnerException.Message);
			}
		}
	}
}
