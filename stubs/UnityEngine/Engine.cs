// Stand-in for the Unity engine's player loop: the scene registry, prefabs, waking objects (Awake, OnEnable,
// Start), the frame (FixedUpdate and physics, Update, coroutines, LateUpdate, OnGUI, destroys, level loads)
// and message calls by name. Not part of Unity's API: the project's start and the host call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static List<GameObject> sceneBuild;
		internal static bool buildingAsset;
		internal static int frameCount;

		internal static bool buildingScene { get { return sceneBuild != null; } }

		/// <summary>
		/// Registers a scene builder under the name that Application.LoadLevel* and LoadFirstScene take.
		/// </summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>
		/// Builds a prefab: every object made while build runs is an asset that never wakes and that only
		/// Instantiate copies into the scene. Resources.Load(path) returns its root.
		/// </summary>
		public static GameObject RegisterPrefab(string path, Func<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try
			{
				GameObject root = build();
				prefabs[path] = root;
				return root;
			}
			finally
			{
				buildingAsset = was;
			}
		}

		public static void LoadFirstScene(string name) { BuildScene(name); }

		/// <summary>
		/// Runs frames for the given seconds of unscaled frame time (0.02 s a frame).
		/// </summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / 0.02f));
			for (int i = 0; i < frames; i++)
			{
				Frame();
				// while a web request is out, game time passes in real time, as on a device
				if (WWW.Busy)
					System.Threading.Thread.Sleep(20);
			}
		}

		internal static void Register(GameObject go)
		{
			if (go.isAsset)
				return;
			objects.Add(go);
			if (sceneBuild != null)
				sceneBuild.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					yield return go;
		}

		static void BuildScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			Application.loadedLevelName = name;
			var created = new List<GameObject>();
			List<GameObject> outer = sceneBuild;
			sceneBuild = created;
			try
			{
				build();
			}
			finally
			{
				sceneBuild = outer;
			}
			foreach (GameObject go in created)
				if (!go.destroyed && go.activeSelf)
					Wake(go, false);
		}

		/// <summary>
		/// Awake then OnEnable for the components of an active object (and its active children when
		/// recursive), unless a scene is being built: then the whole scene wakes when it is done.
		/// </summary>
		internal static void Wake(GameObject go) { Wake(go, true); }

		internal static void Wake(GameObject go, bool recursive)
		{
			if (go.isAsset || sceneBuild != null || go.destroyed)
				return;
			if (go.activeSelf)
				foreach (Component c in go.components.ToArray())
				{
					if (!go.activeSelf)
						break;
					if (!c.awake)
						WakeComponent(c);
					else if (c is MonoBehaviour mb && mb.enabled)
						Invoke(mb, "OnEnable", null, false);
				}
			if (recursive)
				foreach (Transform child in go.transform.children.ToArray())
					Wake(child.gameObject, true);
		}

		internal static void WakeComponent(Component c)
		{
			if (c.awake || c.destroyed)
				return;
			c.awake = true;
			if (c is MonoBehaviour mb)
			{
				Invoke(mb, "Awake", null, false);
				if (mb.enabled && mb.owner.activeSelf && !mb.destroyed)
					Invoke(mb, "OnEnable", null, false);
			}
		}

		/// <summary>
		/// One frame: 0.02 s times Time.timeScale.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += 0.02f;

			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all)
				if (!mb.started && mb.awake && mb.Running)
				{
					mb.started = true;
					Invoke(mb, "Start", null, false);
				}

			all = Behaviours();
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.Running)
					Invoke(mb, "FixedUpdate", null, false);
			Physics.Step(Time.deltaTime);
			TickCoroutines(all, 0);

			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.Running)
					Invoke(mb, "Update", null, false);
			TickCoroutines(all, 1);
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.Running)
					Invoke(mb, "LateUpdate", null, false);
			foreach (MonoBehaviour mb in all)
				if (mb.started && mb.Running)
					Invoke(mb, "OnGUI", null, false);
			TickCoroutines(all, 2);

			ProcessDestroys();
			if (pendingLoads.Count > 0)
			{
				AsyncOperation[] loads = pendingLoads.ToArray();
				pendingLoads.Clear();
				foreach (AsyncOperation op in loads)
				{
					if (!op.additive)
						foreach (GameObject go in objects.ToArray())
							if (!go.keepOnLoad && !go.destroyed && go.transform.parent == null)
								DestroyNow(go);
					BuildScene(op.levelName);
					op.isDone = true;
				}
			}
			WWW.Poll();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeSelf)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && !mb.destroyed)
							list.Add(mb);
			return list;
		}

		static void TickCoroutines(List<MonoBehaviour> all, int phase)
		{
			foreach (MonoBehaviour mb in all)
				if (mb.coroutines.Count > 0)
					foreach (Coroutine co in mb.coroutines.ToArray())
						co.Tick(phase);
		}

		internal static void LoadLevel(AsyncOperation op) { pendingLoads.Add(op); }

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null)
				return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroys()
		{
			foreach (var pair in pendingDestroys.ToArray())
				if (pair.Value <= Time.time)
				{
					pendingDestroys.Remove(pair);
					DestroyNow(pair.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && go.activeSelf)
						mb.Deactivated();
				foreach (Component c in go.components)
					c.destroyed = true;
				go.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				prefabs.Remove(RemoveKey(go));
			}
			else if (obj is Component c)
			{
				if (c is Transform)
					return;
				if (c is MonoBehaviour mb && c.gameObject.activeSelf)
					mb.Deactivated();
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static string RemoveKey(Object o)
		{
			foreach (var pair in prefabs)
				if (ReferenceEquals(pair.Value, o))
					return pair.Key;
			return "";
		}

		internal static IEnumerator Delayed(MonoBehaviour mb, string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Invoke(mb, methodName, null, false);
		}

		static MethodInfo Find(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			MethodInfo fallback = null;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethod)
						continue;
					int count = m.GetParameters().Length;
					if (count == (withArgument ? 1 : 0))
					{
						found = m;
						break;
					}
					if (count <= 1 && fallback == null)
						fallback = m;
				}
			found = found ?? fallback;
			methods[key] = found;
			return found;
		}

		/// <summary>
		/// Calls a method by name, any visibility, and returns what it returned; null when there is none.
		/// </summary>
		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value != null);
			if (m == null)
				return null;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Sends a message: a method returning IEnumerator runs as a coroutine. Returns whether one was found.
		/// </summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object value, bool withArgument)
		{
			MethodInfo m = Find(mb.GetType(), name, withArgument || value != null);
			if (m == null)
				return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			object result;
			try
			{
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine && !mb.destroyed)
				mb.StartCoroutine(routine, name);
			return true;
		}

		internal static Type FindType(string name)
		{
			Type type;
			if (types.TryGetValue(name, out type))
				return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (type != null)
					break;
			}
			types[name] = type;
			return type;
		}
	}
}
