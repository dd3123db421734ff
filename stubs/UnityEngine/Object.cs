// Stand-in for the Unity engine (no Unity here): objects, game objects and components,
// Instantiate with Unity's serialization rules, SendMessage, and the attributes the scripts carry.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model. A GameObject keeps its components in a list with the
	/// Transform first. Lookups, activation, destruction and coroutines go through the shared
	/// Player registry. Messages finds a script's message methods by name through reflection and
	/// caches them by type and name.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field)] public class SerializeField : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.Field)] public class HideInInspector : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.Field)] public class MultilineAttribute : System.Attribute { public MultilineAttribute() { } }
	/// <summary>
	/// This stub drops the min and max arguments, unlike Unity, whose RangeAttribute keeps them in
	/// its min and max fields.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field)] public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
	[System.AttributeUsage(System.AttributeTargets.Class)] public class ExecuteInEditMode : System.Attribute { }
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : System.Attribute
	{
		public System.Type[] Types;
		public RequireComponent(System.Type type) { Types = new[] { type }; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		private string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Player.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(System.Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Player.Live())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) found.Add(c);
			}
			var array = (Object[])System.Array.CreateInstance(type, found.Count);
			found.CopyTo(array);
			return array;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool keptOnLoad;
		internal bool awoken;
		public string tag = "Untagged";
		public int layer;
		public GameObject(string name, params System.Type[] types)
		{
			this.name = name;
			Player.Register(this);
			AddComponent<Transform>();
			foreach (var t in types) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			if (isAsset || destroyed) return;
			if (!wasActive && activeInHierarchy) Player.Activate(this);
			else if (wasActive && !activeInHierarchy) Player.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in req.Types)
					if (GetComponent(t) == null) AddComponent(t.IsAbstract ? (t == typeof(Collider2D) ? typeof(BoxCollider2D) : t) : t);
			var c = (Component)System.Activator.CreateInstance(type, true);
			if (type.Assembly != typeof(Object).Assembly) Cloner.SerializedDefaults(c, 0);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset && Player.Ready && activeInHierarchy) Player.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(System.Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		private static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform) Collect(child.gameObject, list, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (var root in Player.Live().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Player.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Player.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// This stub delivers the message even when the GameObject is inactive, unlike Unity, which
		/// sends no messages to inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				received |= Messages.Send(c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(System.Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		internal virtual void EngineAwake() { }
		internal virtual void CopyFrom(Component source, Dictionary<Object, Object> map) { Cloner.CopyFields(source, this, map); }
	}

	public class Behaviour : Component
	{
		private bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (!gameObject.isAsset && gameObject.activeInHierarchy && gameObject.awoken && this is MonoBehaviour)
					Messages.Send(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			coroutines.Add(co);
			Player.StepCoroutine(co);
			return co;
		}
	}

	/// <summary>Finds and calls a script's message method (Awake, Update, OnTriggerEnter2D, SendMessage targets) by name, as Unity does.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(System.Type, string), MethodInfo[]> cache = new Dictionary<(System.Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(System.Type type, string name)
		{
			if (cache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return cache[(type, name)] = list.ToArray();
		}

		/// <summary>Calls the method; strict as Unity: an argument must fit the parameter's type, and a missing argument is refused.</summary>
		internal static bool Send(Component target, string name, object value, bool strict)
		{
			var methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo chosen = null;
			foreach (var m in methods)
			{
				var ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { chosen = m; break; }
			}
			if (chosen == null) chosen = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (chosen == null)
			{
				if (strict) Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the argument " + (value == null ? "is missing" : "of type " + value.GetType().Name + " does not fit"));
				return true;
			}
			object result = Player.Call(target, chosen, chosen.GetParameters().Length == 1 ? new[] { value } : null);
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today, Week, AllTime }
}
