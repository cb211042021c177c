// Stand-in for the engine's frame loop and services (UnityEngine): time, input, screen, immediate
// GUI, application and log. Engine is the host's handle: it loads the scene, presses keys and
// buttons, runs frames and reads the screen. The web page is not here: its calls are printed.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static double time;
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static List<string> gui = new List<string>();
		internal static string click;
		internal static float? slide;
		internal static bool reload;
		static List<string> lastGui = new List<string>();
		static Action build;

		/// <summary>Builds the scene now, and again whenever the game loads its level.</summary>
		public static void Load(Action buildScene)
		{
			build = buildScene;
			Rebuild();
		}

		static void Rebuild()
		{
			foreach (GameObject g in live) Kill(g);
			live.Clear();
			coroutines.Clear();
			destroys.Clear();
			build();
		}

		/// <summary>Takes a game object out of the scene: a template for Instantiate.</summary>
		public static void MakePrefab(GameObject prefab) { live.Remove(prefab); }

		/// <summary>The key goes down in the next frame and up in the one after.</summary>
		public static void Press(KeyCode key) { pressed.Add(key); }

		/// <summary>The GUI button with this text is pressed in the next frame.</summary>
		public static void Click(string label) { click = label; }

		/// <summary>The GUI slider hands back this value in the next frame.</summary>
		public static void Slide(float value) { slide = value; }

		public static void Frame()
		{
			up = down;
			down = pressed;
			pressed = new HashSet<KeyCode>();
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour b in Behaviours())
					if (b.enabled && !b.started && !b.destroyed)
					{
						b.started = again = true;
						Run(b, "Start");
					}
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b.started) Run(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.owner && c.resumeAt <= time) c.Resume();
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b.started) Run(b, "LateUpdate");
			gui = new List<string>();
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b.started) Run(b, "OnGUI");
			lastGui = gui;
			click = null;
			slide = null;
			foreach (KeyValuePair<Object, double> d in destroys.FindAll(d => d.Value <= time + 1e-6))
			{
				destroys.Remove(d);
				if (d.Key is GameObject) Kill((GameObject)d.Key);
				else if (d.Key is Component) { d.Key.destroyed = true; ((Component)d.Key).gameObject.components.Remove((Component)d.Key); }
				else d.Key.destroyed = true;
			}
			live.RemoveAll(g => g.destroyed);
			if (reload)
			{
				reload = false;
				Rebuild();
			}
			time += Time.deltaTime;
		}

		/// <summary>Each live GUIText's text, then the labels, buttons and textures of the last GUI pass.</summary>
		public static string ScreenText()
		{
			StringBuilder s = new StringBuilder();
			foreach (GameObject g in live)
			{
				GUIText t = g.guiText;
				if (t && t.enabled && t.text != string.Empty) s.AppendLine("text: " + t.text);
			}
			foreach (string line in lastGui) s.AppendLine(line);
			return s.ToString();
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in live.ToArray())
				if (!g.destroyed)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		static void Run(MonoBehaviour b, string method)
		{
			if (b.destroyed) return;
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (m != null) Call(b, m, new object[0]);
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return 0.02f; } }
		public static float timeScale = 1;
	}

	public enum KeyCode { Space, LeftArrow, RightArrow, UpArrow, DownArrow, LeftControl, RightControl, F, F1 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Engine.up.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	/// <summary>Immediate GUI: each call is recorded as a line of the frame's screen.</summary>
	public static class GUI
	{
		static GUISkin current, defaultSkin = new GUISkin();

		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

		public static void Label(Rect position, string text) { Engine.gui.Add("label: " + text); }
		public static void DrawTexture(Rect position, Texture image) { Engine.gui.Add("texture: " + image.name); }

		/// <summary>The first button under a click uses it up.</summary>
		public static bool Button(Rect position, string text)
		{
			Engine.gui.Add("button: " + text);
			if (Engine.click != text) return false;
			Engine.click = null;
			return true;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			value = Engine.slide ?? value;
			Engine.slide = null;
			Engine.gui.Add("slider: " + value);
			return value;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void Label(string text) { GUI.Label(new Rect(), text); }
		public static bool Button(string text) { return GUI.Button(new Rect(), text); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return 0; } }

		/// <summary>The scene is built again at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.reload = true; }

		public static void ExternalEval(string script) { Console.WriteLine("page eval: " + script); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("page call: " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}
}
