// Part of the stand-in for the Unity engine (not the engine): the frame loop a start program drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Builds scenes through SceneBuilder, runs frames (Update, LateUpdate, OnGUI, due destroys, audio
	/// time, then the frame's input is cleared) and takes the next frame's input. Messages are found
	/// by reflection, any visibility, no arguments.
	/// </summary>
	public static class Engine {
		public static Action<int> SceneBuilder;
		public static float deltaTime = 1f / 60f;
		public static bool quitting;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> GuiLabels = new List<string>();
		public static readonly List<Rect> GuiRects = new List<Rect>();

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static bool building, in_frame, quit_done;
		static int pending_level = -1;

		/// <summary>Destroys the current scene, builds scene n, then calls Awake and Start on its behaviours.</summary>
		public static void LoadScene(int n) {
			foreach (var o in Objects.ToArray()) DestroyNow(o);
			destroys.Clear();
			Application.loadedLevel = n;
			building = true;
			SceneBuilder?.Invoke(n);
			building = false;
			foreach (var mb in behaviours.ToArray()) Awake(mb);
			StartPending();
		}

		public static void RunFrame() {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			in_frame = true;
			StartPending();
			SendAll("Update");
			SendAll("LateUpdate");
			GuiLabels.Clear();
			GuiRects.Clear();
			SendAll("OnGUI");
			foreach (var d in destroys.ToArray()) {
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			}
			foreach (var o in Objects) {
				foreach (var c in o.components) (c as AudioSource)?.Advance(deltaTime);
			}
			Input.EndFrame();
			in_frame = false;
			if (pending_level >= 0) {
				int n = pending_level;
				pending_level = -1;
				LoadScene(n);
			}
		}

		/// <summary>Calls OnApplicationQuit on every live behaviour, once.</summary>
		public static void Quit() {
			if (quit_done) return;
			quit_done = quitting = true;
			foreach (var mb in behaviours.ToArray()) {
				if (!mb.destroyed) Send(mb, "OnApplicationQuit");
			}
		}

		public static void PressKey(KeyCode k) { HoldKey(k, 1); }

		public static void HoldKey(KeyCode k, int frames) {
			int n;
			Input.held.TryGetValue(k, out n);
			if (n == 0) Input.down.Add(k);
			// As in the engine, Enter and Backspace also type their characters.
			if (n == 0 && k == KeyCode.Return) Input.inputString += "\n";
			if (n == 0 && k == KeyCode.Backspace) Input.inputString += "\b";
			Input.held[k] = Math.Max(n, frames);
		}

		public static void TypeText(string s) { Input.inputString += s; }

		/// <summary>(x, y) is a screen pixel with y from the top.</summary>
		public static void MoveMouse(float x, float y) {
			var p = new Vector3(x, Screen.height - y, 0f);
			Input.mouseDelta += (Vector2)(p - Input.mousePosition);
			Input.mousePosition = p;
		}

		public static void Click(float x, float y) {
			MoveMouse(x, y);
			PressKey(KeyCode.Mouse0);
			Input.guiClick = new Vector2(x, y);
		}

		public static void SetResolutions(Resolution[] modes) { Screen.resolutions = modes; }

		/// <summary>Forgets every object, pending destroy, input, the quit flags, the clock and the window size.</summary>
		public static void Reset() {
			foreach (var o in Objects.ToArray()) DestroyNow(o);
			behaviours.Clear();
			destroys.Clear();
			Input.Reset();
			GuiLabels.Clear();
			GuiRects.Clear();
			quitting = quit_done = building = in_frame = false;
			pending_level = -1;
			Time.time = Time.deltaTime = 0f;
			Application.loadedLevel = 0;
			Screen.SetResolution(1280, 720, false);
			Screen.lockCursor = false;
		}

		internal static void RequestScene(int n) {
			if (in_frame) pending_level = n; else LoadScene(n);
		}

		/// <summary>Outside a scene build a new behaviour wakes at once.</summary>
		internal static void Register(MonoBehaviour mb) {
			behaviours.Add(mb);
			if (!building) Awake(mb);
		}

		internal static void ScheduleDestroy(Object obj, float t) {
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject go) {
				Objects.Remove(go);
				foreach (var c in go.components.ToArray()) DestroyNow(c);
			}
			else if (obj is Component c) {
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
			}
		}

		static void Awake(MonoBehaviour mb) {
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		static void StartPending() {
			foreach (var mb in behaviours.ToArray()) {
				if (mb.started || mb.destroyed || !mb.enabled) continue;
				mb.started = true;
				Send(mb, "Start");
			}
		}

		static void SendAll(string message) {
			foreach (var mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.enabled) Send(mb, message);
			}
		}

		static void Send(MonoBehaviour mb, string message) {
			var key = (mb.GetType(), message);
			MethodInfo m;
			if (!messages.TryGetValue(key, out m)) {
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = m;
			}
			if (m != null) ((Action)m.CreateDelegate(typeof(Action), mb))();
		}
	}
}
