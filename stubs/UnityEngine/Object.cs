// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and MonoBehaviour (not the real engine), written from what the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and tests
	/// false ("fake null"), as in Unity.
	/// </summary>
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		internal static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = Alive(a), aliveB = Alive(b);
			if (!aliveA || !aliveB) return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>Copies a GameObject's whole hierarchy (or a component's object, returning the
		/// copy's matching component). See Engine.Instantiate.</summary>
		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original);
		}

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (go != null) go.dontDestroy = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool ownActive = true;
		internal bool prefab;
		internal bool dontDestroy;
		internal bool pendingDestroy;
		readonly Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			_transform = (Transform)AddComponentRaw(typeof(Transform));
			_transform.awakeDone = true;
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		/// <summary>The object itself.</summary>
		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>The object's own flag (Unity 3): a child's flag is not its parent's.</summary>
		public bool active
		{
			get { return ownActive; }
			set
			{
				if (ownActive == value) return;
				ownActive = value;
				if (value) Engine.Activated(this);
			}
		}

		/// <summary>Sets the flag of the whole subtree; the newly active objects are woken after
		/// all the flags are set.</summary>
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(all);
			List<GameObject> woken = new List<GameObject>();
			foreach (GameObject go in all)
			{
				if (go.ownActive != state) woken.Add(go);
				go.ownActive = state;
			}
			if (state)
			{
				foreach (GameObject go in woken) Engine.Activated(go);
			}
		}

		internal void Subtree(List<GameObject> into)
		{
			into.Add(this);
			foreach (Transform child in _transform.children.ToArray())
			{
				child.gameObject.Subtree(into);
			}
		}

		/// <summary>True when this object or one of its ancestors was marked a prefab.</summary>
		internal bool InPrefab
		{
			get
			{
				for (Transform t = _transform; t != null; t = t.parentT)
				{
					if (t.gameObject.prefab) return true;
				}
				return false;
			}
		}

		internal string Path
		{
			get
			{
				Transform p = _transform.parentT;
				return p == null ? name : p.gameObject.Path + "/" + name;
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type componentType)
		{
			Component c = AddComponentRaw(componentType);
			Engine.Added(c);
			return c;
		}

		internal Component AddComponentRaw(System.Type componentType)
		{
			Component c = (Component)System.Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>Depth first, this object first; only active objects (Unity 3).</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(all);
			foreach (GameObject go in all)
			{
				if (!go.ownActive) continue;
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Every T on the active objects of the subtree, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(all);
			List<T> found = new List<T>();
			foreach (GameObject go in all)
			{
				if (!go.ownActive) continue;
				foreach (Component c in go.components)
				{
					if (!c.destroyed && c is T) found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, methodName, t => null);
		}

		/// <summary>Calls the method of that name (any access level, no parameter or one) on every
		/// behaviour of this object. Inactive objects get no messages.</summary>
		public void SendMessage(string methodName, object value)
		{
			Engine.Send(this, methodName, t => value);
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awakeDone;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner == null ? null : owner.transform; }
		}

		/// <summary>The name is the object's.</summary>
		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set
			{
				if (owner == null) base.name = value;
				else owner.name = value;
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(System.Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public AudioSource audio
		{
			get { return owner.audio; }
		}

		public Animation animation
		{
			get { return owner.animation; }
		}

		public Camera camera
		{
			get { return owner.camera; }
		}

		/// <summary>Called once, when the object is first active in the scene.</summary>
		internal virtual void EngineAwake()
		{
		}

		/// <summary>Called when an already woken object is activated again.</summary>
		internal virtual void EngineActivated()
		{
		}

		/// <summary>Instantiate: takes over the original's state (map: original → copy).</summary>
		internal virtual void CopyFrom(Component original, Dictionary<object, object> map)
		{
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;

		internal override void CopyFrom(Component original, Dictionary<object, object> map)
		{
			enabled = ((Behaviour)original).enabled;
		}
	}

	/// <summary>
	/// Awake, Start, Update and LateUpdate are found by name at any access level, the most derived
	/// declaration winning, and called by the Engine's frame.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool startDone;

		/// <summary>Calls the method of that name after the delay (scaled time).</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}

		internal override void EngineAwake()
		{
			Engine.CallLifecycle(this, "Awake");
		}

		internal override void CopyFrom(Component original, Dictionary<object, object> map)
		{
			base.CopyFrom(original, map);
			Engine.CopyFields(original, this, typeof(MonoBehaviour), map, 0);
		}
	}

	public class TextAsset : Object
	{
		readonly string _text;

		public TextAsset(string name, string text)
		{
			this.name = name;
			_text = text ?? "";
		}

		public string text
		{
			get { return _text; }
		}
	}

	// Attributes the scripts carry; the stand-in only keeps them (no component is added for
	// RequireComponent).
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public RequireComponent(System.Type requiredComponent)
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : System.Attribute
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute
	{
	}
}
