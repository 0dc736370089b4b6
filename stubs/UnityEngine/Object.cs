// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutines): the members the game's scripts call, doing what the engine documents for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { HideAndDontSave = 61 }

	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : _name; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o == null ? IsNull(this) : ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original) => Scene.Clone(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Scene.Clone(original, position, rotation);
		public static void Destroy(Object obj) => Scene.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Scene.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The root of the target's tree is kept wherever the target sits. Unity acts only on
			// root objects and components of a root, and only warns for a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Scene.Live())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform _transform;
		internal bool activeSelf = true, keepOnLoad, isAsset;
		string _tag = "Untagged";

		public GameObject()
		{
			name = "New Game Object";
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Scene.objects.Add(this);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public string tag { get { return _tag; } set { _tag = value; } }
		public int layer { get; set; }
		public bool activeInHierarchy => !destroyed && !isAsset && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (!c.destroyed && c is T t) return t;
			return default(T);
		}
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children.ToArray())
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponents<Component>().All(c => !req.type.IsInstanceOfType(c))) AddComponent(req.type);
			Component comp = (Component)Activator.CreateInstance(componentType, true);
			comp.gameObject = this;
			if (comp is RectTransform rect)
			{
				// A RectTransform takes the place of the plain Transform.
				rect.CopyPose(_transform);
				components[components.IndexOf(_transform)] = rect;
				_transform = rect;
				return rect;
			}
			components.Add(comp);
			if (activeInHierarchy) Scene.Wake(comp);
			return comp;
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			List<GameObject> tree = transform.Tree();
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			activeSelf = value;
			Scene.ActiveChanged(tree, before);
		}
		public bool CompareTag(string tag) => _tag == tag;

		/// <summary>Host side: delivers a message (e.g. "OnTriggerEnter" with a Collider) to every script on this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script on the object has is dropped silently here. Unity's
			// SendMessage by default logs an error when nothing receives it.
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) Scene.Message(mb, methodName, value == null ? null : new[] { value });
		}

		/// <summary>
		/// Only a whole name matches. Unity also reads a name containing '/' as a path through the
		/// hierarchy, which never matches here.
		/// </summary>
		public static GameObject Find(string name) => Scene.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// Any tag is accepted, and one that was never defined just gives null, unlike Unity, which
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Scene.Live().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		internal virtual void EngineStep(float dt) { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool started;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Scene.Message(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Scene.invokes.Add(new Scene.PendingInvoke { target = this, method = methodName, due = Scene.time + time });
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Scene.coroutines.Add(co);
			co.Advance();
			return co;
		}
		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal Coroutine() { }
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeAt;
		internal bool done;

		// Runs the routine to its next yield and records what it waits for.
		internal void Advance()
		{
			waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.Log(e.ToString()); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is WaitForSeconds w) resumeAt = Scene.time + w.seconds;
				waitFor = y;
				return;
			}
			done = true;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (endOfFrame) return waitFor is WaitForEndOfFrame;
			if (waitFor is WaitForEndOfFrame) return false;
			if (waitFor is WaitForSeconds) return Scene.time + 1e-5 >= resumeAt;
			if (waitFor is AsyncOperation op) return op.isDone;
			if (waitFor is Coroutine other) return other.done;
			return true;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation() { }
		internal string scene;
		internal bool isDone;
		public bool allowSceneActivation { get; set; } = true;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
