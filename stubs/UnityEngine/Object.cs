// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). It keeps Unity's rules that the game relies on: destroyed objects
// compare equal to null, activation sends Awake and OnEnable, and positions follow the parent.
// It does not rotate or scale positions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }

		public static T Instantiate<T>(T original) where T : Object { return Cloner.Instantiate(original, null, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		/// <summary>The active, enabled components of type T in the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.AllObjects().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components).OfType<T>()
				.Where(c => !(c is Behaviour b) || b.enabled).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool isActive)
		{
			this.name = name;
			active = isActive;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// A destroyed object ignores SetActive here. In Unity the call throws
			// MissingReferenceException.
			if (value == active || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is Behaviour b) Engine.Awaken(b);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var result = new List<T>();
			Collect(this, includeInactive, result);
			return result.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			result.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, result);
		}

		public void SendMessage(string methodName, object value = null) { Engine.SendMessage(this, methodName, value); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Keeps the world position and rotation, as Unity does by default.</summary>
		public void SetParent(Transform newParent)
		{
			var pos = position;
			var rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
			position = pos;
			rotation = rot;
			Engine.ActivationChanged(gameObject, was);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Euler(value.euler - parentTransform.rotation.euler); }
		}

		public void Rotate(Vector3 axis, float angle) { localRotation = Quaternion.Euler(localRotation.euler + axis * angle); }
	}
}
