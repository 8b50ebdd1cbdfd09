// Part of the plain stand-in of the Unity engine API (not the engine): the host's side, which the
// example and the tests drive (reset to an empty scene, step frames, run seconds, make prefabs,
// read the log), the frame loop that calls the scripts, and the static services Time, Debug,
// Application, Input, Screen and Cursor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();

		// Every line of the log: Debug lines, errors, sounds played, texts shown and levels loaded.
		public static readonly List<string> Lines = new List<string>();
		// When true, each line is also printed as it comes.
		public static bool Echo;
		public static int Errors;

		static readonly HashSet<string> watched = new HashSet<string>();

		// Logs each message of this name that reaches an object, received or not: a host's view of
		// messages whose receivers lie outside the scripts (such as the player's health).
		public static void Watch(string method) { watched.Add(method); }
		internal static void Sent(GameObject g, string method, object value)
		{
			if (watched.Contains(method)) Log(method + " " + value + " reaches " + g.name);
		}

		public static void Log(string line)
		{
			Lines.Add(line);
			if (Echo) Console.WriteLine("[" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + line);
		}

		// An empty scene at time 0, with the same random numbers on every run.
		public static void Reset(int seed = 1)
		{
			objects.Clear();
			doomed.Clear();
			watched.Clear();
			Lines.Clear();
			Errors = 0;
			Time.Reset();
			Random.InitState(seed);
			Terrain.activeTerrain = null;
			AI.NavMesh.SetWalkableArea(0, 0, 0, 0);
			Input.mousePosition = Vector3.zero;
			Input.keys.Clear();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Application.loadedLevel = -1;
			RenderSettings.ambientIntensity = 1;
		}

		// Takes a GameObject out of the scene as a prefab: nothing finds it and its scripts don't
		// run. Make the prefab before adding scripts to it, so that none of them wakes.
		public static GameObject MakePrefab(GameObject g)
		{
			bool was = g.activeInHierarchy;
			g.isPrefab = true;
			g.HierarchyChanged(was);
			if (!ReferenceEquals(g.transform.parentTransform, null)) g.transform.SetParent(null, true);
			return g;
		}

		// One frame of dt seconds of real time (scaled by Time.timeScale for the scripts).
		public static void Step(float dt = 0.02f)
		{
			Time.Advance(dt);
			foreach (MonoBehaviour m in Behaviours().Where(b => b.enabled && b.awoken && !b.started).ToList())
			{
				if (m.destroyed || !m.enabled || !m.gameObject.activeInHierarchy) continue;
				m.started = true;
				Guard(m, "Start", () => m.CallHook("Start"));
			}
			foreach (AudioSource a in Live<AudioSource>().Where(a => !a.awoken)) a.Awaken();
			Physics.Simulate(Time.deltaTime);
			foreach (AI.NavMeshAgent agent in Live<AI.NavMeshAgent>()) agent.Move(Time.deltaTime);
			foreach (MonoBehaviour m in Behaviours().Where(b => b.started).ToList())
			{
				if (m.destroyed || !m.enabled || !m.gameObject.activeInHierarchy) continue;
				MethodInfo update = Messages.Find(m.GetType(), "Update", 0);
				if (update != null) Guard(m, "Update", () => Messages.Call(m, update, null));
			}
			foreach (MonoBehaviour m in Behaviours().ToList())
			{
				foreach (var call in m.invocations.Where(i => i.at <= Time.now + 1e-6).ToList())
				{
					if (m.destroyed) break;
					if (call.rate < 0) m.invocations.Remove(call);
					else call.at += Math.Max(call.rate, dt);
					MethodInfo method = Messages.Find(m.GetType(), call.method, 0);
					if (method == null) Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + call.method + " couldn't be called.");
					else Guard(m, call.method, () => Messages.Call(m, method, null));
				}
			}
			foreach (MonoBehaviour m in Behaviours().ToList())
				foreach (Coroutine c in m.coroutines.ToList())
					if (!c.done && c.resumeFrame <= Time.frameCount && c.resumeAt <= Time.now + 1e-6 && (c.waitingFor == null || c.waitingFor.done))
						Advance(c);
			foreach (Animation a in Live<Animation>().Where(a => a.enabled).ToList()) a.Tick(Time.deltaTime);
			foreach (Animator a in Live<Animator>().Where(a => a.enabled).ToList())
				a.gameObject.SendMessage("OnAnimatorMove", null, SendMessageOptions.DontRequireReceiver);
			foreach (var d in doomed.Where(d => d.Value <= Time.now + 1e-6).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
		}

		// Frames of dt seconds until the given real seconds have passed.
		public static void Run(float seconds, float dt = 0.02f)
		{
			int frames = (int)Math.Round(seconds / dt);
			for (int i = 0; i < frames; i++) Step(dt);
		}

		internal static void Register(GameObject g) { objects.Add(g); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(g => !g.destroyed && !InPrefab(g)).ToList();
		}

		static bool InPrefab(GameObject g)
		{
			for (Transform t = g.transform; t != null; t = t.parentTransform) if (t.owner.isPrefab) return true;
			return false;
		}

		// The components of a type on the active objects of the scene.
		public static List<T> Live<T>()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>()
				.Where(c => !((Object)(object)c).destroyed).ToList();
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>(); }

		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			var m = c as MonoBehaviour;
			if (m == null) { c.Awaken(); return; }
			if (!m.awoken)
			{
				m.awoken = true;
				Guard(m, "Awake", () => m.CallHook("Awake"));
			}
			if (m.enabled && m.gameObject.activeInHierarchy) Guard(m, "OnEnable", () => m.CallHook("OnEnable"));
		}

		// As in the engine, a script's exception is logged and the frame goes on.
		internal static void Guard(Component c, string method, Action call)
		{
			try { call(); }
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + " in " + c.GetType().Name + "." + method + " on " + c.name + ": " + e.Message);
			}
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		internal static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + " in a coroutine of " + c.owner.GetType().Name + " on " + c.owner.name + ": " + e.Message);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				c.owner.coroutines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.waitingFor = null;
			c.resumeAt = 0;
			c.resumeFrame = Time.frameCount + 1;
			if (y is WaitForSeconds w) { c.resumeAt = Time.now + w.seconds; c.resumeFrame = 0; }
			else if (y is Coroutine other) { c.waitingFor = other; c.resumeFrame = 0; }
			else if (y is IEnumerator nested) { c.waitingFor = c.owner.StartCoroutine(nested); c.resumeFrame = 0; }
		}

		internal static void ScheduleDestroy(Object o, double at) { doomed.Add(new KeyValuePair<Object, double>(o, at)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (GameObject part in g.Hierarchy().ToList().AsEnumerable().Reverse())
				{
					foreach (Component c in part.components.ToList()) Remove(c);
					part.destroyed = true;
					objects.Remove(part);
				}
				if (!ReferenceEquals(g.transform.parentTransform, null)) g.transform.parentTransform.children.Remove(g.transform);
			}
			else if (o is Component c && !(c is Transform)) { Remove(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour m)
			{
				if (m.awoken && m.enabled && m.gameObject.activeInHierarchy) Guard(m, "OnDisable", () => m.CallHook("OnDisable"));
				if (m.awoken) Guard(m, "OnDestroy", () => m.CallHook("OnDestroy"));
				m.StopAllCoroutines();
				m.invocations.Clear();
			}
			c.destroyed = true;
		}
	}

	public static class Time
	{
		internal static double now;
		static double real;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; private set; }

		internal static void Reset() { now = 0; real = 0; timeScale = 1; deltaTime = 0; frameCount = 0; }
		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			now += deltaTime;
			real += dt;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { EngineHost.Log("WARNING: " + message); }
		public static void LogError(object message)
		{
			EngineHost.Errors++;
			EngineHost.Log("ERROR: " + message);
		}
	}

	public static class Application
	{
		// The level last asked for; the host decides what loading it means.
		public static int loadedLevel = -1;
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
	}

	public static class Input
	{
		// Both set by the host.
		public static Vector3 mousePosition;
		public static readonly HashSet<string> keys = new HashSet<string>();
		public static bool GetKey(string name) { return keys.Contains(name); }
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Application.loadedLevel = sceneBuildIndex;
			EngineHost.Log("LoadLevel " + sceneBuildIndex);
		}
	}
}
