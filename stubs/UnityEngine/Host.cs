// Stand-in for the game engine's player loop: the start's handle (not an engine type). It registers
// scenes, loads them, sets the input, gives clicks, runs frames of 0.02 s and keeps the last GUI record.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Headless
{
	public static class Host
	{
		public const float FrameTime = 0.02f;

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static int loading;
		private static string pendingScene;
		private static int frame;

		/// <summary>Every line the game printed: logs, scene loads, opened addresses, the quit.</summary>
		public static readonly List<string> Lines = new List<string>();
		public static Action<string> Output;
		public static List<GuiRecord> LastGui = new List<GuiRecord>();
		public static bool HasQuit { get; private set; }
		public static string CurrentScene { get; private set; }

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int resumeFrame;
			public float resumeTime = -1f;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys every object and clears the frame clock, the input and the output, for a new run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			routines.Clear();
			deferred.Clear();
			pendingScene = null;
			CurrentScene = null;
			frame = 0;
			Time.time = 0f;
			Input.acceleration = Vector3.zero;
			Input.touches = new Touch[0];
			Physics2D.Reset();
			Lines.Clear();
			LastGui = new List<GuiRecord>();
			HasQuit = false;
		}

		public static void Print(string line)
		{
			Lines.Add(line);
			if (Output != null)
				Output(line);
		}

		/// <summary>Unloads the current scene (objects kept by DontDestroyOnLoad stay) and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered");
				return;
			}
			CurrentScene = name;
			Print("Scene: " + name);
			Build(build);
		}

		internal static void RequestLoad(string name) { pendingScene = name; }

		internal static void RequestQuit()
		{
			if (!HasQuit)
				Print("Application quit");
			HasQuit = true;
			PlayerPrefs.Save();
		}

		/// <summary>Takes a built object out of the scene: it gets no callbacks and only Instantiate copies it.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
			return go;
		}

		public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0f, 0f); }

		/// <summary>One touch moved by (dx, dy) for one frame.</summary>
		public static void Drag(float dx, float dy)
		{
			Input.touches = new Touch[] { new Touch(TouchPhase.Moved, new Vector2(dx, dy)) };
			Step();
		}

		/// <summary>A tap at a point of the 1280x800 screen, taken by the next GUI pass; runs that frame.</summary>
		public static void Click(float x, float y)
		{
			GUI.pendingClick = new Vector2(x, y);
			Step();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !HasQuit; i++)
				Step();
		}

		public static void Step()
		{
			if (HasQuit)
				return;
			frame++;
			Time.time += FrameTime;
			foreach (AudioSource source in Live<AudioSource>())
				source.Advance(FrameTime);
			RunStarts();
			// Each Step runs exactly one FixedUpdate pass and one Update pass and moves Time.time
			// by 0.02 s, whereas Unity's fixed step can run several times, or not at all, in one
			// rendered frame.
			Dispatch("FixedUpdate");
			Physics2D.Step(FrameTime);
			RunStarts();
			Dispatch("Update");
			RunRoutines();
			GUI.BeginPass();
			Dispatch("OnGUI");
			LastGui = GUI.EndPass();
			Input.touches = new Touch[0];
			ProcessDestroys();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
				ProcessDestroys();
			}
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					yield return go;
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed)
							found.Add((T)c);
			return found;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (loading > 0)
				deferred.Add(mb);
			else
				Enter(mb);
		}

		private static void Build(Action build)
		{
			loading++;
			try
			{
				build();
			}
			finally
			{
				loading--;
			}
			if (loading == 0)
			{
				MonoBehaviour[] entering = deferred.ToArray();
				deferred.Clear();
				foreach (MonoBehaviour mb in entering)
					Enter(mb);
			}
		}

		// Awake and OnEnable at once for an object that enters; Start waits for its first frame.
		private static void Enter(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy)
				return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed)
				Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (nowActive && !mb.awoken)
					Enter(mb);
				else if (mb.awoken && mb.enabled)
					Call(mb, nowActive ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					ActiveChanged(child.gameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static GameObject Instantiate(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = null;
			Build(() => {
				clone = CloneTree(original, null, map);
				clone.name = original.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
				foreach (Object o in map.Values)
					if (o is MonoBehaviour)
						deferred.Add((MonoBehaviour)o);
			});
			return clone;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.owner = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Each component's fields are copied; references into the copied hierarchy point at the copy.
		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
					continue;
				// Every instance field that is not readonly is copied, private and non-serialized
				// ones included; Unity's Instantiate copies only serialized fields (public or
				// marked SerializeField) and leaves the others at their initial values.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Identity set at construction (Collider2D.id) stays the copy's own.
					if (f.IsInitOnly)
						continue;
					object value = f.GetValue(from);
					Object o = value as Object;
					Array array = value as Array;
					if (!ReferenceEquals(o, null) && map.ContainsKey(o))
						value = map[o];
					else if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					{
						Array copied = (Array)array.Clone();
						for (int i = 0; i < copied.Length; i++)
						{
							Object item = copied.GetValue(i) as Object;
							if (!ReferenceEquals(item, null) && map.ContainsKey(item))
								copied.SetValue(map[item], i);
						}
						value = copied;
					}
					f.SetValue(to, value);
				}
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!pendingDestroy.Contains(obj))
				pendingDestroy.Add(obj);
		}

		private static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (obj is GameObject)
					DestroyNow((GameObject)obj);
				else if (obj is Component && !obj.destroyed)
				{
					Component c = (Component)obj;
					DestroyComponent(c);
					c.gameObject.components.Remove(c);
				}
			}
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy)
					Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		private static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (mb.awoken && mb.enabled && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		private static void Dispatch(string message)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (!mb.awoken || !mb.started || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), message, 0);
				if (m == null)
					continue;
				// OnGUI gets one call per frame here, taking the one pending click, whereas Unity
				// calls it at least twice per frame, once for each GUI event such as Layout and
				// Repaint.
				if (message == "OnGUI")
					GUI.ResetState();
				Invoke(mb, m, null);
			}
		}

		/// <summary>OnTriggerEnter2D and the like: to the enabled scripts of one object, no error when none has it.</summary>
		internal static void Notify(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				// Disabled scripts are skipped here, whereas Unity also sends trigger and
				// collision messages to scripts that are disabled.
				if (mb == null || !mb.awoken || !mb.enabled || mb.destroyed)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), message, 1);
				if (m != null)
					Invoke(mb, m, new object[] { arg });
			}
		}

		private static void Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			if (m != null)
				Invoke(mb, m, null);
		}

		/// <summary>The script's own method of that name, public or private, from the most derived class up.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters)
					{
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		internal static void Invoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.body = body;
			if (Advance(r))
				routines.Add(r);
		}

		// Runs to the next yield: 0 or null resumes next frame, WaitForSeconds after its time.
		private static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeTime = wait != null ? Time.time + wait.seconds : -1f;
			r.resumeFrame = frame + 1;
			return true;
		}

		private static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(r);
					continue;
				}
				bool due = r.resumeTime >= 0f ? Time.time >= r.resumeTime - 0.0001f : frame >= r.resumeFrame;
				if (due && !Advance(r))
					routines.Remove(r);
			}
		}
	}
}
