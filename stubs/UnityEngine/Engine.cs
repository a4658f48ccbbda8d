// Stand-in for the Unity player loop, its script messages and Object.Instantiate. The start and
// the tests drive it: Engine.Step runs one frame, Engine.Broadcast sends an application message
// such as OnApplicationPause, and Engine.Reset empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		internal static string sceneToLoad;

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (var child in go.transform.children.ToArray()) AddTree(child.gameObject, list);
		}

		/// <summary>The object at a path of names from a root, such as "UI/Shop/Buy", active or not.</summary>
		public static GameObject Find(string path)
		{
			var names = path.Trim('/').Split('/');
			var go = roots.FirstOrDefault(r => r.name == names[0]);
			for (int i = 1; i < names.Length && go != null; i++)
				go = go.transform.children.Select(t => t.gameObject).FirstOrDefault(c => c.name == names[i]);
			return go;
		}

		/// <summary>Every object in the scene, each root followed by its tree.</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			var list = new List<GameObject>();
			foreach (var root in roots.ToArray()) AddTree(root, list);
			return list;
		}

		static IEnumerable<Behaviour> Running()
		{
			return AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToArray())
				.OfType<Behaviour>().Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
		}

		static bool IsRunning(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>Runs one frame: Start where due, Update, LateUpdate, then the due Destroys and a scene load.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<Behaviour> toStart;
			while ((toStart = Running().Where(b => !b.started).ToList()).Count > 0)
				foreach (var b in toStart)
					if (IsRunning(b) && !b.started) { b.started = true; Call(b, "Start"); }
			var running = Running().Where(b => b.started).ToList();
			foreach (var b in running) if (IsRunning(b)) Call(b, "Update");
			foreach (var b in running) if (IsRunning(b)) Call(b, "LateUpdate");
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			Input.Set(false, 0f);
			if (sceneToLoad != null)
			{
				var scene = sceneToLoad;
				sceneToLoad = null;
				Clear();
				SceneManager.Build(scene);
			}
		}

		/// <summary>Sends an application message, such as OnApplicationPause or OnApplicationQuit, to every script.</summary>
		public static void Broadcast(string methodName, object value = null)
		{
			foreach (var b in Running()) Call(b, methodName, value);
		}

		/// <summary>Destroys every object at once and clears the pending work and the clock.</summary>
		public static void Reset()
		{
			Clear();
			destroys.Clear();
			sceneToLoad = null;
			Time.time = 0f;
			Input.Set(false, 0f);
		}

		static void Clear()
		{
			foreach (var root in roots.ToArray()) DestroyNow(root);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) SendActivation(go, false, true);
				foreach (var g in AllBelow(go))
					foreach (var b in g.components.OfType<Behaviour>().Where(b => b.awoken)) Call(b, "OnDestroy");
				foreach (var g in AllBelow(go))
				{
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is Behaviour b && b.awoken)
				{
					if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static List<GameObject> AllBelow(GameObject go)
		{
			var list = new List<GameObject>();
			AddTree(go, list);
			return list;
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now != wasActive) SendActivation(go, now);
		}

		/// <summary>Awake (the first time) and OnEnable, or OnDisable, down an object's tree.</summary>
		static void SendActivation(GameObject go, bool active, bool destroying = false)
		{
			foreach (var c in go.components.ToArray())
			{
				if (!destroying && go.activeInHierarchy != active) return;
				if (!(c is Behaviour b) || b.destroyed) continue;
				if (active) Awaken(b);
				else if (b.awoken && b.enabled) Call(b, "OnDisable");
			}
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) SendActivation(child.gameObject, active, destroying);
		}

		internal static void Awaken(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void SendMessage(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
				received |= Call(b, methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Calls a message on the most derived class that declares it, at any access level. An
		/// exception is logged, as Unity logs it, and the caller goes on.
		/// </summary>
		internal static bool Call(Behaviour target, string methodName, object value = null)
		{
			var method = FindMethod(target.GetType(), methodName, value);
			if (method == null) return false;
			try
			{
				var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
				// Unity runs a message that returns IEnumerator, such as a Start coroutine, as a
				// coroutine. Here none of its body runs, and only the warning is logged.
				if (result is IEnumerator) Debug.LogWarning("Coroutines are not run: " + methodName);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string methodName, object value)
		{
			string key = type.FullName + "." + methodName;
			if (!methods.TryGetValue(key, out var found))
			{
				found = new MethodInfo[0];
				for (var t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= 1).ToArray();
				methods[key] = found;
			}
			return found.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
		}
	}

	/// <summary>Object.Instantiate: copies an object's tree as Unity's serialization does.</summary>
	static class Cloner
	{
		internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(source, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			copy.name = source.name + "(Clone)";
			copy.SetActive(source.activeSelf);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
				if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform);
				childCopy.active = child.gameObject.activeSelf;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		/// <summary>Public fields, as Unity serializes them; private ones keep their initial values.</summary>
		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
		{
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Private fields are never copied here, not even ones Unity would serialize
				// because they are marked SerializeField.
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serialized(f.FieldType)) continue;
				f.SetValue(target, CopyValue(f.GetValue(source), map));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (Serialized(type))
			{
				var copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return copy;
			}
			return null;
		}

		static bool Serialized(Type type)
		{
			if (type.IsArray) return Serialized(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
		}
	}
}
