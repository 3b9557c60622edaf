// Stand-in for Unity's object model (UnityEngine), not Unity's code: objects, components, behaviours
// and transforms, with Instantiate, Destroy and DontDestroyOnLoad, so that the game's scripts run
// without the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }

	/// <summary>
	/// A destroyed object is still not null here, since this class does not override ==, unlike
	/// Unity, where a destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// Copies the original's whole hierarchy: public fields are copied, and references into the
		/// original hierarchy point at the copy. Awake runs on the copy at once when it is active.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			copy.transform.SetParent(parent, false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Only Awake runs on the copy here; Unity also runs OnEnable.
			foreach (MonoBehaviour behaviour in copy.GetComponentsInChildren<MonoBehaviour>())
			{
				behaviour.RunAwake();
			}
			return (T)map[original];
		}

		/// <summary>
		/// Destroy acts at once here, detaching and marking the object, unlike Unity, which
		/// destroys it at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.transform.Detach();
				go.MarkDestroyed();
			}
			else
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform.GetType());
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					map[component] = copy.AddComponent(component.GetType());
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			// Only public fields are copied here, unlike Unity, which also copies private fields
			// marked SerializeField.
			foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
				{
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null)
			{
				array = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Remap(array.GetValue(i), map), i);
				}
				return array;
			}
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			// Structs and [Serializable] classes are copied field by field, as Unity serializes them.
			Type type = value.GetType();
			if (!type.IsValueType && !type.IsDefined(typeof(SerializableAttribute), false))
			{
				return value;
			}
			object copy = type.IsValueType ? value : Activator.CreateInstance(type);
			CopyFields(value, copy, map);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool _active = true;

		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
			Engine.roots.Add(transform);
			foreach (Type type in components)
			{
				if (!typeof(Transform).IsAssignableFrom(type))
				{
					AddComponent(type);
				}
			}
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes here; Unity would also call OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			_active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			T[] found = GetComponents<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component component in components)
			{
				if (component is T)
				{
					found.Add((T)(object)component);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Looks at this object first, then its children depth first, skipping inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (activeInHierarchy)
			{
				found.AddRange(GetComponents<T>());
				foreach (Transform child in transform.children)
				{
					child.gameObject.Collect(found);
				}
			}
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component component in components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.MarkDestroyed();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		internal void RunAwake()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
		}

		/// <summary>
		/// Calls a message such as Start or Update, public or not, when the script declares it.
		/// </summary>
		internal void Call(string message)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
			{
				((Action)Delegate.CreateDelegate(typeof(Action), this, method))();
			}
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent { get { return _parent; } }
		public int childCount { get { return children.Count; } }
		internal Transform root { get { return _parent == null ? this : _parent.root; } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// Matches a direct child's name only, unlike Unity, which also takes a path such as "a/b".
		/// </summary>
		public Transform Find(string childName)
		{
			return children.Find(child => child.name == childName);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return InverseTransformVector(point - position);
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			Vector3 local = Quaternion.Inverse(rotation) * vector;
			Vector3 scale = lossyScale;
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Detach();
			_parent = newParent;
			(newParent == null ? Engine.roots : newParent.children).Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void Detach()
		{
			(_parent == null ? Engine.roots : _parent.children).Remove(this);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		/// <summary>
		/// The position against the parent's pivot, which this stand-in keeps at the parent's origin.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
