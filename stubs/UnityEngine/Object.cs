// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour) and its frame loop. Nothing renders: objects, components and messages only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		/// <summary>
		/// Field values other than Objects and lists of Objects are shared with the original in
		/// this stub, while Unity gives the copy its own copy of serialized data; references inside
		/// the copied hierarchy are remapped as Unity does.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var go = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyHierarchy(go, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, (Component)pair.Value, map);
				}
			}
			copy.name = go.name + "(Clone)";
			copy.Activate(copy.activeInHierarchy);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { activeSelf = source.activeSelf, loading = true };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)Activator.CreateInstance(c.GetType());
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (var child in source.transform.children)
			{
				CopyHierarchy(child.gameObject, map).transform.SetParentSilently(copy.transform);
			}
			copy.loading = false;
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			for (var type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(copy, Remap(f.GetValue(source), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			}
			if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Destroys at once in this stub; Unity's Destroy waits until after the current Update
		/// loop, so the object still counts as alive until then.
		/// </summary>
		public static void Destroy(Object obj)
		{
			DestroyImmediate(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!Alive(obj))
			{
				return;
			}
			if (obj is GameObject go)
			{
				go.SetActive(false);
				go.SendToHierarchy("OnDestroy");
				go.transform.parent = null;
				foreach (var t in go.transform.Hierarchy())
				{
					t.gameObject.destroyed = true;
					GameObject.all.Remove(t.gameObject);
					foreach (var c in t.gameObject.components) { c.destroyed = true; }
				}
				return;
			}
			var component = (Component)obj;
			if (component is MonoBehaviour mb)
			{
				mb.Disable();
				if (mb.awoken) { mb.Send("OnDestroy"); }
			}
			component.gameObject.components.Remove(component);
			component.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool loading;
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public void SetActive(bool value)
		{
			// A destroyed object ignores SetActive in this stub, while Unity throws on any use of
			// a destroyed GameObject.
			if (value == activeSelf || destroyed)
			{
				return;
			}
			var before = activeInHierarchy;
			activeSelf = value;
			if (before != activeInHierarchy)
			{
				Activate(activeInHierarchy);
			}
		}

		internal void Activate(bool active)
		{
			foreach (var t in transform.Hierarchy().Where(t => t.gameObject.activeInHierarchy == active).ToList())
			{
				foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (active) { mb.Enable(); } else { mb.Disable(); }
				}
			}
		}

		internal void SendToHierarchy(string message)
		{
			foreach (var mb in transform.Hierarchy().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList())
			{
				if (mb.awoken) { mb.Send(message); }
			}
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		/// <summary>
		/// Searches inactive objects too, while Unity by default returns only components on active
		/// GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			return transform.Hierarchy().SelectMany(t => t.gameObject.components.OfType<T>()).FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!components.Any(c => required.type.IsInstanceOfType(c))) { AddComponent(required.type); }
			}
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy && component is MonoBehaviour mb)
			{
				mb.Enable();
			}
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Adds parent offsets only; Unity also applies each parent's rotation and scale.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform parent
		{
			get { return _parent; }
			// Keeps localPosition, so the world position moves with the new parent; Unity's parent
			// setter keeps the world position instead.
			set
			{
				var before = gameObject.activeInHierarchy;
				SetParentSilently(value);
				if (before != gameObject.activeInHierarchy && !gameObject.loading)
				{
					gameObject.Activate(gameObject.activeInHierarchy);
				}
			}
		}

		internal void SetParentSilently(Transform value)
		{
			if (_parent != null) { _parent.children.Remove(this); }
			_parent = value;
			if (value != null) { value.children.Add(this); }
		}

		public Transform FindChild(string childName)
		{
			return children.FirstOrDefault(c => c.gameObject.name == childName);
		}

		internal IEnumerable<Transform> Hierarchy()
		{
			yield return this;
			foreach (var child in children.ToList())
			{
				foreach (var t in child.Hierarchy()) { yield return t; }
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		internal bool awoken, enabledSent, started;

		internal void Enable()
		{
			if (!awoken)
			{
				awoken = true;
				live.Add(this);
				Send("Awake");
			}
			if (!destroyed && !enabledSent && gameObject.activeInHierarchy)
			{
				enabledSent = true;
				Send("OnEnable");
			}
		}

		internal void Disable()
		{
			if (enabledSent)
			{
				enabledSent = false;
				Send("OnDisable");
			}
		}

		internal void Send(string message)
		{
			for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					try { method.Invoke(this, null); }
					catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
					return;
				}
			}
		}

		/// <summary>The host loop: Start once, then Update, on every active behaviour.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			live.RemoveAll(mb => mb.destroyed);
			var active = live.Where(mb => mb.enabledSent).ToList();
			foreach (var mb in active.Where(mb => !mb.started))
			{
				mb.started = true;
				mb.Send("Start");
			}
			foreach (var mb in active.Where(mb => mb.enabledSent && !mb.destroyed))
			{
				mb.Send("Update");
			}
		}

		/// <summary>Ends the scene: every object is destroyed, as a level load does.</summary>
		public static void UnloadScene()
		{
			foreach (var go in GameObject.all.Where(go => go.transform.parent == null).ToList())
			{
				DestroyImmediate(go);
			}
			GameObject.all.Clear();
			live.Clear();
		}

		public static IEnumerable<GameObject> SceneObjects { get { return GameObject.all; } }
	}
}
