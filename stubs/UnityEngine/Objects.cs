// A plain stand-in for the Unity engine: objects, components, the lifecycle messages, invokes and coroutines.
// Nothing here is Unity's own code; it does what the scripts need when run headless by the host loop (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t)
		{
			if (IsNull(o)) return;
			if (t <= 0f) Host.pendingDestroys.Add(o);
			else Host.timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, o));
		}
		public static void DestroyImmediate(Object o) { if (!IsNull(o)) o.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = original as GameObject;
			// Only a GameObject that carries a builder, which is a prefab from Resources.Load, can
			// be cloned here, and anything else throws; Unity's Instantiate copies any object,
			// including scene objects and single components.
			if (prefab == null || prefab.builder == null)
				throw new NotSupportedException("the stand-in instantiates registered prefabs only");
			GameObject go = null;
			Host.Build(() => go = prefab.builder());
			go.name = prefab.name + "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isActive = true;
		internal Func<GameObject> builder;	// set on prefabs from Resources.Load
		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}
		public GameObject(string name, params Type[] types) : this(name) { foreach (Type t in types) AddComponent(t); }
		internal GameObject(string name, Func<GameObject> builder) { this.name = name; this.builder = builder; }

		public bool active
		{
			get { return isActive; }
			set
			{
				if (isActive == value) return;
				isActive = value;
				if (Host.building > 0) return;
				foreach (Component c in components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (value) Host.Enable(c);
					else if (b != null && b.enabled && b.awoken) Host.Call(c, "OnDisable");
				}
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (Host.building > 0) { Host.built.Add(c); return c; }
			Host.Enable(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string className) { Type t = Host.FindType(className); return t == null ? null : GetComponent(t); }
		public Component[] GetComponents(Type type) { return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, found);
			return found.ToArray();
		}
		void CollectInChildren(Type type, List<Component> found)
		{
			if (!isActive) return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in transform) child.gameObject.CollectInChildren(type, found);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = all.Find(g => g.isActive && !g.destroyed && g.transform.parent == null && g.name == parts[0]);
				Transform t = root == null ? null : root.transform.Find(parts[1]);
				return t != null && t.gameObject.isActive ? t.gameObject : null;
			}
			return all.Find(g => g.isActive && !g.destroyed && g.name == name);
		}
		public static GameObject FindWithTag(string tag) { return all.Find(g => g.isActive && !g.destroyed && g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.FindAll(g => g.isActive && !g.destroyed && g.tag == tag).ToArray(); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!isActive) return;	// like Unity, messages are not sent to inactive objects
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour && Host.Call(c, method, value)) received = true;
			// A missing receiver is only written with Debug.Log, so the run goes on; Unity reports
			// this as an error.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			Broadcast(method, value, ref received);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("BroadcastMessage " + method + " has no receiver!");
		}
		void Broadcast(string method, object value, ref bool received)
		{
			if (!isActive) return;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour && Host.Call(c, method, value)) received = true;
			foreach (Transform child in transform) child.gameObject.Broadcast(method, value, ref received);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform) child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray()) c.DestroyNow();
			destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go == null) base.name = value; else go.name = value; } }
		internal bool awoken, started;

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Light light { get { return go.light; } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public ConstantForce constantForce { get { return go.constantForce; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string className) { return go.GetComponent(className); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public Component GetComponentInChildren(Type type) { Component[] found = go.GetComponentsInChildren(type); return found.Length > 0 ? found[0] : null; }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { go.SendMessage(method, value, options); }
		public void BroadcastMessage(string method) { go.BroadcastMessage(method); }
		public void BroadcastMessage(string method, object value) { go.BroadcastMessage(method, value); }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			Behaviour b = this as Behaviour;
			if (b != null && b.enabled && awoken && go.isActive) Host.Call(this, "OnDisable");
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null) { mb.invokes.Clear(); mb.routines.Clear(); }
			destroyed = true;
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (go == null || !go.isActive || !awoken) return;
				Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal IEnumerator routine; internal float waitUntil; internal bool endOfFrame; }

	public class MonoBehaviour : Behaviour
	{
		internal class Invocation { public string method; public float next, rate; }
		internal readonly List<Invocation> invokes = new List<Invocation>();
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public void Invoke(string method, float time) { invokes.Add(new Invocation { method = method, next = Time.time + time, rate = -1f }); }
		public void InvokeRepeating(string method, float time, float repeatRate) { invokes.Add(new Invocation { method = method, next = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string method) { invokes.RemoveAll(i => i.method == method); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			routines.Add(c);
			Host.Resume(this, c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return StartCoroutine((IEnumerator)r);
		}
		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
