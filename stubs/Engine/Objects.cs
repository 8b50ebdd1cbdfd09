// Part of the plain stand-in of the Unity engine API (not the engine): the scene's objects, their
// components, the scripts' life cycle, messages, coroutines and Instantiate, with only what the
// scripts in src/ call and what a host needs to run a scene. The frame loop is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags;

		// A destroyed object equals null and is false, as in the engine.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Copy(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Copy(original, t => { t.position = position; t.rotation = rotation; });
		}

		static T Copy<T>(T original, Action<Transform> place) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// An Object that is neither a GameObject nor a Component, such as a Material, comes
			// back as the same instance here, unlike Unity, which returns a copy.
			if (source == null) return original;
			GameObject copy = Cloning.Clone(source, place);
			if (original is GameObject) return (T)(Object)copy;
			int index = source.components.IndexOf((Component)(Object)original);
			return (T)(Object)copy.components[index];
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) EngineHost.DestroyNow(obj);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public bool CompareTag(string t) { return owner.CompareTag(t); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string method) { owner.SendMessage(method); }
		public void SendMessage(string method, object value) { owner.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { owner.SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { owner.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method) { owner.SendMessageUpwards(method); }
		public void SendMessageUpwards(string method, object value) { owner.SendMessageUpwards(method, value); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options) { owner.SendMessageUpwards(method, value, options); }

		// An engine component's part when its object becomes active (a script's is Awake and OnEnable).
		internal virtual void Awaken() { }

		// What Instantiate copies besides the fields: engine components deep-copy their own state here.
		internal virtual void CopyState(Component from) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy && this is MonoBehaviour m && m.awoken && !owner.isPrefab)
					m.CallHook(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal double resumeAt;
		internal int resumeFrame;
		internal Coroutine waitingFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Invocation> invocations = new List<Invocation>();

		internal sealed class Invocation
		{
			public string method;
			public float at;
			public float rate;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = this };
			coroutines.Add(c);
			EngineHost.Advance(c);
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

		public void Invoke(string method, float time)
		{
			invocations.Add(new Invocation { method = method, at = Time.time + time, rate = -1 });
		}
		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			invocations.Add(new Invocation { method = method, at = Time.time + time, rate = repeatRate });
		}

		// Calls a script method of this name with no argument; a coroutine is started.
		internal void CallHook(string method)
		{
			MethodInfo m = Messages.Find(GetType(), method, 0);
			if (m != null) Messages.Call(this, m, null);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = owner.activeInHierarchy;
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			parentTransform = ReferenceEquals(p, null) ? null : p;
			if (parentTransform != null) parentTransform.children.Add(this);
			// Only position and rotation are kept, and localScale is left as it was. Unity also
			// adjusts the local scale to keep the world scale.
			if (worldPositionStays) { position = pos; rotation = rot; }
			owner.HierarchyChanged(wasActive);
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set
			{
				value = Quaternion.Normalized(value.x, value.y, value.z, value.w);
				localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only direct children are searched, by exact name, unlike Unity, which also follows a
		/// path such as "a/b" down the hierarchy.
		/// </summary>
		public Transform Find(string n)
		{
			foreach (Transform c in children) if (c.name == n) return c;
			return null;
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		// Degrees; about the object's own axes unless relativeTo is Space.World.
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(t) : t;
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal override void CopyState(Component from)
		{
			var t = (Transform)from;
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isPrefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			var t = new Transform();
			t.owner = this;
			this.components.Add(t);
			EngineHost.Register(this);
			foreach (Type c in components) AddComponent(c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return activeSelfFlag && !isPrefab && (transform.parentTransform == null || transform.parentTransform.owner.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			HierarchyChanged(was);
		}

		// Sends Awake, OnEnable and OnDisable to the scripts below an object whose activity changed.
		internal void HierarchyChanged(bool wasActive)
		{
			bool now = activeInHierarchy;
			if (wasActive == now) return;
			Propagate(now);
		}

		void Propagate(bool now)
		{
			foreach (Component c in components.ToList())
			{
				if (now) EngineHost.Wake(c);
				else if (c is MonoBehaviour m)
				{
					if (m.enabled && m.awoken) m.CallHook("OnDisable");
					m.StopAllCoroutines();
				}
			}
			foreach (Transform c in transform.children.ToList())
				if (c.owner.activeSelfFlag) c.owner.Propagate(now);
		}

		// This object and its descendants, parents first.
		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (Transform c in transform.children.ToList())
				foreach (GameObject g in c.owner.Hierarchy()) yield return g;
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			var c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy) EngineHost.Wake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}
		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => !c.destroyed && Cloning.IsNamed(c.GetType(), type));
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type)
		{
			return Hierarchy().Where(g => g == this || g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!Messages.Deliver(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void SendMessageUpwards(string method) { SendMessageUpwards(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string method, object value) { SendMessageUpwards(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parentTransform)
				received |= Messages.Deliver(t.owner, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// A name with slashes is matched as plain text here, unlike Unity's GameObject.Find,
			// which walks a path such as "/a/b".
			return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	// How SendMessage, Invoke and the life-cycle calls find and call a script's method.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// A method of that name taking at most maxArgs arguments; one with the argument first.
		internal static MethodInfo Find(Type type, string name, int maxArgs)
		{
			var key = (type, name, maxArgs);
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(all | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= maxArgs)
					.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			cache[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour target, MethodInfo m, object value)
		{
			object[] args = new object[0];
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) args = new[] { Convert(value, ps[0].ParameterType) };
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine) return target.StartCoroutine(routine);
			return result;
		}

		static object Convert(object value, Type to)
		{
			if (value == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
			if (to.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to)) return System.Convert.ChangeType(value, to);
			return value;
		}

		internal static bool Deliver(GameObject g, string method, object value)
		{
			if (!g.activeInHierarchy) return false;
			EngineHost.Sent(g, method, value);
			bool received = false;
			foreach (MonoBehaviour c in g.components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Find(c.GetType(), method, 1);
				if (m == null || c.destroyed) continue;
				received = true;
				EngineHost.Guard(c, method, () => Call(c, m, value));
			}
			return received;
		}
	}

	// Instantiate: copies an object, its children and components, and points references into the
	// copied hierarchy at the copies.
	internal static class Cloning
	{
		internal static bool IsNamed(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) if (t.Name == name) return true;
			return false;
		}

		internal static GameObject Clone(GameObject source, Action<Transform> place)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.CopyState(source.transform);
			if (place != null) place(copy.transform);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (GameObject g in copy.Hierarchy().ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList()) EngineHost.Wake(c);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.activeSelfFlag = source.activeSelfFlag;
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null)
			{
				g.transform.parentTransform = parent;
				parent.children.Add(g.transform);
			}
			g.transform.CopyState(source.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.owner = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.owner, g.transform, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(all))
				{
					if (f.IsInitOnly) continue;
					// Every field that is not readonly is copied, private and non-serialized ones
					// too, and a List or other plain reference is shared with the original.
					// Unity's Instantiate copies only serialized fields and gives each clone its
					// own copy of a serialized list.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			to.CopyState(from);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
			// Arrays are copied, as the engine copies serialized fields.
			if (value is System.Array a)
			{
				var n = (System.Array)a.Clone();
				if (n.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			return value;
		}
	}
}
