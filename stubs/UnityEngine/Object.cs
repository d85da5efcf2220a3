// Stand-in for the Unity engine, not Unity's code: objects, components and scripts, written from how
// src/ calls them. Host.cs runs them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // == treats a destroyed object as null, as Unity's does
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>Takes effect at the end of the frame, or once the seconds have passed.</summary>
		public static void Destroy(GameObject obj, float t = 0f) => Host.destroys.Add((obj, Time.time + t));

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

		public static T FindObjectOfType<T>() => Host.Objects.SelectMany(g => g.GetComponents<T>()).FirstOrDefault();

		/// <summary>Clones the object with its children and scripts; references to parts of the original
		/// point at the clone's own parts.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			foreach (Component part in map.Values.OfType<MonoBehaviour>())
			{
				Relink(part, map);
			}
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Wake();
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component part in original.components.Skip(1))
			{
				Component clone = part.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[part] = clone;
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}

		static void Relink(Component part, Dictionary<Object, Object> map)
		{
			for (var type = part.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(part);
					if (value is Object single && map.TryGetValue(single, out Object linked))
					{
						field.SetValue(part, linked);
					}
					else if (value is Object[] array)
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							if (!(copy[i] is null) && map.TryGetValue(copy[i], out linked)) copy[i] = linked;
						}
						field.SetValue(part, copy);
					}
				}
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		/// <summary>False for prefabs, which stay out of the scene until cloned.</summary>
		internal bool inScene = true;
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag is set: Unity calls Awake at once when an object first becomes active,
		/// while here Awake waits for the next Host.Wake, in a frame or an Instantiate.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public bool CompareTag(string tag) => this.tag == tag;

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity runs Awake at once on a new script of an active object; here it waits for the
			// next Host.Wake.
			var part = new T { gameObject = this };
			components.Add(part);
			return part;
		}

		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>() =>
			GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		/// <summary>
		/// Only an exact name matches here; Unity's Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Host.routines.RemoveAll(r => ReferenceEquals(r.owner, this));

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Host.invokes.Add(new Host.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });

		/// <summary>Calls one of the script's own methods by name, as Unity calls Awake, Update and the rest.</summary>
		internal void Call(string method, params object[] args)
		{
			MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (found != null) Host.Guard(() => found.Invoke(this, args));
		}

		internal override Component Clone()
		{
			var clone = (MonoBehaviour)base.Clone();
			clone.awoken = clone.started = false;
			return clone;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>A child follows its parent's position; rotation and scale are not inherited here.</summary>
		public Vector3 position
		{
			get => parent is null ? localPosition : parent.position + localPosition;
			set => localPosition = parent is null ? value : value - parent.position;
		}

		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
	}
}
