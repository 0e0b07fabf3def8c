/*
 * Stand-in for the Unity engine (not Unity's code): the scene and the player loop. The host, a
 * scene in Unity's place, creates game objects and calls Frame; each frame runs Start for new
 * behaviours, FixedUpdate in 0.02 s steps of game time, Update, due Invoke calls, LateUpdate, and
 * then the destroys that have come due. An exception in a script is logged and the frame goes on,
 * as in Unity.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class EngineLoop
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static float fixedAccumulator;

		/// <summary>Takes an object out of the scene so that it serves only as a prefab to clone.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.isAsset = true;
			go.transform.SetParent(null, true);
			return go;
		}

		/// <summary>Destroys every scene object and sets the clocks back to zero.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			scene.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			fixedAccumulator = 0;
			Time.time = 0; Time.deltaTime = 0; Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1f;
		}

		/// <summary>Runs the given number of frames of dt seconds each.</summary>
		public static void RunFrames(int count, float dt)
		{
			for (int i = 0; i < count; i++) Frame(dt);
		}

		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in Behaviours())
					if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); any = true; }
			}

			float frameDelta = Time.deltaTime;
			fixedAccumulator += frameDelta;
			// Unity caps a frame's time at Time.maximumDeltaTime, but this stub runs every fixed
			// step the frame's time has built up, so one long frame can run many FixedUpdate calls
			// (about 50 for a dt of 1 s).
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
			}
			Time.deltaTime = frameDelta;

			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");

			foreach (var inv in invokes.ToArray())
				if (inv.Item3 <= Time.time)
				{
					invokes.Remove(inv);
					if (inv.Item1 != null) Call(inv.Item1, inv.Item2);
				}

			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");

			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time)
				{
					destroyQueue.Remove(d);
					if (d.Key != null) DestroyNow(d.Key);
				}
		}

		internal static IEnumerable<GameObject> Objects()
		{
			foreach (GameObject go in scene.ToArray()) if (!go.destroyed) yield return go;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Register(GameObject root)
		{
			var before = new List<KeyValuePair<MonoBehaviour, bool>>();
			AddTree(root, before);
			ActiveChanged(before);
		}
		static void AddTree(GameObject go, List<KeyValuePair<MonoBehaviour, bool>> states)
		{
			if (!scene.Contains(go)) scene.Add(go);
			foreach (Component c in go.components)
				if (c is MonoBehaviour) states.Add(new KeyValuePair<MonoBehaviour, bool>((MonoBehaviour)c, false));
			foreach (Transform t in go.transform.children) AddTree(t.gameObject, states);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour && scene.Contains(c.gameObject))
				ActiveChanged(new List<KeyValuePair<MonoBehaviour, bool>> { new KeyValuePair<MonoBehaviour, bool>((MonoBehaviour)c, false) });
		}

		internal static List<KeyValuePair<MonoBehaviour, bool>> ActiveStates(GameObject go)
		{
			var list = new List<KeyValuePair<MonoBehaviour, bool>>();
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
				list.Add(new KeyValuePair<MonoBehaviour, bool>(b, b.isActiveAndEnabled));
			return list;
		}

		/// <summary>Sends Awake, OnEnable and OnDisable to behaviours whose state changed.</summary>
		internal static void ActiveChanged(List<KeyValuePair<MonoBehaviour, bool>> before)
		{
			foreach (var pair in before)
			{
				MonoBehaviour b = pair.Key;
				if (b.destroyed || !scene.Contains(b.gameObject)) continue;
				if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
				bool now = b.isActiveAndEnabled;
				if (now && !pair.Value) Call(b, "OnEnable");
				if (!now && pair.Value) Call(b, "OnDisable");
			}
		}

		internal static void QueueDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }
		internal static void QueueInvoke(MonoBehaviour b, string method, float at) { invokes.Add(Tuple.Create(b, method, at)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				// Destroying a Transform here destroys its whole game object, while Unity refuses
				// to destroy a Transform and logs an error instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.isActiveAndEnabled) Call(b, "OnDisable");
				if (b != null && b.awoken) Call(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) if (b.isActiveAndEnabled) Call(b, "OnDisable");
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy");
			go.transform.SetParent(null, true);
			MarkDestroyed(go);
		}
		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) MarkDestroyed(t.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			scene.Remove(go);
		}

		static void Call(MonoBehaviour b, string name)
		{
			Type type = b.GetType();
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}
