// Stand-in for the Unity engine's player loop, not Unity's code: the host side (scenes, frames at 60 a
// second, input, filling fields) and Time, Input, Application, Cursor, PlayerPrefs and Debug, written
// from how src/ calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>The builder of each scene, by index.</summary>
		public static readonly List<Action> Scenes = new List<Action>();
		public static bool Quitted { get; internal set; }

		internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public int frame; public float until; }
		internal class Repeat { public MonoBehaviour owner; public string method; public float next, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Repeat> invokes = new List<Repeat>();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static bool mouseDown;
		internal static int? nextLevel;
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static bool nextMouseDown;
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static int frame;

		/// <summary>The active objects in the scene, prefabs left out.</summary>
		public static List<GameObject> Objects => objects.Where(g => g.inScene && g.activeInHierarchy).ToList();

		/// <summary>Released in the next frame.</summary>
		public static void Press(KeyCode key) => nextKeys.Add(key);
		/// <summary>The left mouse button goes down in the next frame.</summary>
		public static void Click() => nextMouseDown = true;

		public static void Click(Button button)
		{
			if (button.gameObject.activeInHierarchy && button.interactable) Guard(button.onClick);
		}

		/// <summary>Keeps the object and its children out of the scene: their scripts run only in clones.</summary>
		public static GameObject Prefab(GameObject prefab)
		{
			foreach (Transform part in prefab.GetComponentsInChildren<Transform>()) part.gameObject.inScene = false;
			return prefab;
		}

		/// <summary>Fills fields by name, as Unity's scene loading fills [SerializeField] fields.</summary>
		public static T Set<T>(T target, params object[] namesAndValues)
		{
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				typeof(T).GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.SetValue(target, namesAndValues[i + 1]);
			}
			return target;
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the scene.</summary>
		public static void Load(int level)
		{
			foreach (GameObject root in objects.Where(g => g.transform.parent is null && !g.kept).ToList()) DestroyNow(root);
			Application.loadedLevel = level;
			Scenes[level]();
			Wake();
		}

		public static void Frame()
		{
			frame++;
			(keysUp, nextKeys) = (nextKeys, new HashSet<KeyCode>());
			(mouseDown, nextMouseDown) = (nextMouseDown, false);
			Time.unscaledTime += 1 / 60f;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			routines.RemoveAll(r => r.owner == null);
			invokes.RemoveAll(r => r.owner == null);

			Wake();
			foreach (MonoBehaviour script in Scripts().Where(s => s.awoken && !s.started && Runs(s)))
			{
				script.started = true;
				script.Call("Start");
			}
			Triggers();
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.started && Runs(script)) script.Call("Update");
			}
			foreach (Routine routine in routines.ToList())
			{
				if (routines.Contains(routine) && routine.frame < frame && routine.until <= Time.time) Step(routine);
			}
			foreach (Repeat repeat in invokes.ToList())
			{
				for (; repeat.next <= Time.time; repeat.next += repeat.rate) repeat.owner.Call(repeat.method);
			}
			foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
			{
				destroys.Remove(due);
				DestroyNow(due.obj);
			}
			if (nextLevel is int level)
			{
				nextLevel = null;
				Load(level);
			}
			keysUp.Clear();
			mouseDown = false;
		}

		/// <summary>Destroys everything and starts over, for the tests.</summary>
		public static void Reset()
		{
			foreach (GameObject root in objects.Where(g => g.transform.parent is null).ToList()) DestroyNow(root);
			Scenes.Clear();
			destroys.Clear();
			routines.Clear();
			invokes.Clear();
			overlaps.Clear();
			nextKeys.Clear();
			nextMouseDown = false;
			nextLevel = null;
			Quitted = false;
			Time.time = Time.deltaTime = Time.unscaledTime = 0;
			Time.timeScale = 1;
			Cursor.visible = true;
			Application.loadedLevel = 0;
			PlayerPrefs.DeleteAll();
		}

		internal static void Wake()
		{
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.awoken && script.gameObject.activeInHierarchy)
				{
					script.awoken = true;
					script.Call("Awake");
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		/// <summary>Runs the routine to its next yield: null waits a frame, WaitForSeconds scaled seconds.</summary>
		static void Step(Routine routine)
		{
			bool more = false;
			Guard(() => more = routine.steps.MoveNext());
			routine.frame = frame;
			routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			if (!more) routines.Remove(routine);
		}

		/// <summary>A script's error is printed and the frame goes on, as in Unity.</summary>
		internal static void Guard(Action action)
		{
			try
			{
				action?.Invoke();
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e));
			}
		}

		static List<MonoBehaviour> Scripts() =>
			Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

		static bool Runs(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy && script != null;

		internal static List<Collider> Colliders() =>
			Objects.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

		/// <summary>Calls OnTriggerEnter once for each new overlap of a collider with a trigger, on both
		/// objects and their parents.</summary>
		static void Triggers()
		{
			List<Collider> colliders = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && a.bounds.Intersects(b.bounds) && now.Add((a, b)) && !overlaps.Contains((a, b)))
					{
						Enter(a.transform, b);
						Enter(b.transform, a);
					}
				}
			}
			overlaps = now;
		}

		static void Enter(Transform part, Collider other)
		{
			for (; !(part is null); part = part.parent)
			{
				foreach (MonoBehaviour script in part.gameObject.GetComponents<MonoBehaviour>()) script.Call("OnTriggerEnter", other);
			}
		}

		static void DestroyNow(GameObject obj)
		{
			if (obj == null) return;
			foreach (Transform child in obj.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour script in obj.GetComponents<MonoBehaviour>())
			{
				if (script.awoken) script.Call("OnDestroy");
			}
			obj.transform.parent = null;
			obj.destroyed = true;
			obj.components.ForEach(c => c.destroyed = true);
			objects.Remove(obj);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { Space, Escape }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) => Host.keysUp.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && Host.mouseDown;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static int levelCount => Host.Scenes.Count;
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) => Host.nextLevel = index;
		public static void Quit() => Host.Quitted = true;
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	/// <summary>Kept in a text file in the working directory, so saved progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() => File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = Read();
			values[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll() => File.Delete(file);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
