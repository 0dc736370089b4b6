// Stand-in for the engine's player loop and scene: keeps the live objects, runs the scripts'
// messages, invokes, coroutines and destroys frame by frame, and clones objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal class PendingInvoke { public MonoBehaviour target; public string method; public double due; }
		internal class PendingDestroy { public Object obj; public double due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static double time;
		internal static int frame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static List<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
			return methods[(type, name)] = found;
		}

		// Calls a script's message by name; an exception is logged and the frame goes on, as in the engine.
		internal static void Message(Component c, string name, object[] args = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] call = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? args[i] : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
			try
			{
				object result = m.Invoke(c, call);
				if (result is IEnumerator routine && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.Log(e.InnerException.ToString()); }
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Message(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Message(c, "OnEnable");
		}

		// Sends OnEnable/OnDisable (and a first Awake) to the objects of a tree whose activeInHierarchy changed.
		internal static void ActiveChanged(List<GameObject> tree, bool[] before)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (g.activeInHierarchy == before[i]) continue;
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Wake(c);
				else
				{
					coroutines.RemoveAll(co => co.owner.gameObject == g);
					foreach (Component c in g.components.ToArray())
						if (c is Behaviour b && b.enabled && c.awoken) Message(c, "OnDisable");
				}
			}
		}

		static IEnumerable<Behaviour> Running() =>
			Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<Behaviour>().Where(b => b.enabled && !b.destroyed).ToList();

		static void Each(string message)
		{
			foreach (Behaviour b in Running())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Message(b, message);
		}

		internal static void Step(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			Time.fixedTime = (float)time;
			foreach (Behaviour b in Running())
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
				{
					b.started = true;
					if (b is MonoBehaviour) Message(b, "Start");
				}
			// FixedUpdate runs exactly once per frame, with that frame's step, whereas Unity runs
			// it zero or more times per frame on a fixed timestep.
			Each("FixedUpdate");
			foreach (Component c in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).ToList())
				if (!c.destroyed) c.EngineStep(Time.deltaTime);
			Each("Update");
			foreach (PendingInvoke inv in invokes.Where(i => i.due <= time + 1e-5).OrderBy(i => i.due).ToList())
			{
				invokes.Remove(inv);
				if (inv.target) Message(inv.target, inv.method);
			}
			RunCoroutines(false);
			Each("LateUpdate");
			// OnAnimatorIK goes to every enabled script on an Animator's object each frame with
			// layer 0. Unity sends it only for layers whose IK pass is turned on.
			foreach (Animator anim in Running().OfType<Animator>().ToList())
				foreach (MonoBehaviour mb in anim.GetComponents<MonoBehaviour>())
					if (mb.enabled) Message(mb, "OnAnimatorIK", new object[] { 0 });
			RunCoroutines(true);
			foreach (PendingDestroy d in destroys.Where(d => d.due <= time + 1e-5).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			foreach (AsyncOperation op in loads.Where(o => o.allowSceneActivation).ToList())
			{
				loads.Remove(op);
				Load(op.scene);
				op.isDone = true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (!co.Ready(endOfFrame)) continue;
				co.Advance();
				if (co.done) coroutines.Remove(co);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			destroys.Add(new PendingDestroy { obj = obj, due = time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.transform.Tree();
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (g.activeInHierarchy && c is Behaviour b && b.enabled && c.awoken) Message(c, "OnDisable");
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c.awoken) Message(c, "OnDestroy");
						c.destroyed = true;
					}
					g.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.RemoveAll(g => g.destroyed);
			}
			else if (obj is Component comp && !(comp is Transform))
			{
				if (comp.gameObject.activeInHierarchy && comp is Behaviour b && b.enabled && comp.awoken) Message(comp, "OnDisable");
				if (comp.awoken) Message(comp, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
			invokes.RemoveAll(i => i.target.destroyed);
			coroutines.RemoveAll(co => co.owner.destroyed);
		}

		// A scene load destroys every object not kept by DontDestroyOnLoad.
		internal static void Load(string scene)
		{
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(g);
			Host.LoadedScene = scene;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			List<GameObject> tree = source.transform.Tree();
			var created = new List<GameObject>();
			foreach (GameObject g in tree)
			{
				var copy = new GameObject { tag = g.tag, layer = g.layer };
				copy.activeSelf = g.activeSelf;
				copy.name = g == source ? g.name + "(Clone)" : g.name;
				map[g] = copy;
				created.Add(copy);
				foreach (Component c in g.components)
				{
					if (c.destroyed) continue;
					if (c is Transform t && !(c is RectTransform)) { map[c] = copy.transform; continue; }
					var cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.gameObject = copy;
					if (cc is RectTransform rect) { copy.components[0] = rect; copy._transform = rect; }
					else copy.components.Add(cc);
					map[c] = cc;
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			foreach (GameObject g in tree)
			{
				Transform to = ((GameObject)map[g]).transform;
				to.children.Clear();
				to.parentInternal = null;
			}
			foreach (GameObject g in tree)
			{
				Transform to = ((GameObject)map[g]).transform;
				to.SetLocal(g.transform);
				if (g != source)
				{
					to.parentInternal = ((GameObject)map[g.transform.parent.gameObject]).transform;
					to.parentInternal.children.Add(to);
				}
			}
			Transform root = ((GameObject)map[source]).transform;
			if (position.HasValue) { root.position = position.Value; root.rotation = rotation; }
			else { root.position = source.transform.position; root.rotation = source.transform.rotation; }
			foreach (GameObject g in created)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Wake(c);
			return map[original];
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Scene).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Scripts keep what the engine serializes: public and [SerializeField] fields.
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 && !engine) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (to is Behaviour b) b.started = false;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array arr && !(value is string))
			{
				var copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference value is shared with the original. Unity's Instantiate gives the
			// clone its own copy of a serializable class held in a field.
			return value;
		}
	}

	/// <summary>
	/// Host side (not engine API): what the engine itself does around the scripts, for the example and the tests.
	/// </summary>
	public static class Host
	{
		public const float FrameStep = 0.02f;
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>The scene last loaded (SceneManager, Application.LoadLevel).</summary>
		public static string LoadedScene { get; internal set; }

		/// <summary>Runs one frame of dt unscaled seconds.</summary>
		public static void Step(float dt = FrameStep) => Scene.Step(dt);

		/// <summary>Runs frames for the given unscaled seconds.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++) Scene.Step(FrameStep);
		}

		/// <summary>Empties the scene and starts time, input, saved values and registrations afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Scene.objects.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			Scene.objects.Clear();
			Scene.invokes.Clear();
			Scene.coroutines.Clear();
			Scene.destroys.Clear();
			Scene.loads.Clear();
			Scene.time = 0;
			Scene.frame = 0;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Time.fixedTime = 0f;
			registered.Clear();
			LoadedScene = null;
			Input.Clear();
			PlayerPrefs.Clear();
			SystemInfo.memory = 0;
			Handheld.movie = null;
			ETCInput.Clear();
			EasyTouch.Clear();
		}

		/// <summary>Registers an asset for Resources.Load(path); a GameObject leaves the scene and becomes a prefab.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go)
			{
				foreach (GameObject g in go.transform.Tree()) Scene.objects.Remove(g);
				go.isAsset = true;
				go.activeSelf = true;
			}
			registered[path] = asset;
		}
		internal static Object Registered(string path) => registered.TryGetValue(path, out Object o) ? o : null;

		/// <summary>Sets the mouse position (screen pixels, ScreenWidth x ScreenHeight) and whether button 0 is down.</summary>
		public static void SetMouse(Vector3 position, bool buttonDown) { Input.mouse = position; Input.mouseDown = buttonDown; }
		public const float ScreenWidth = 1920f, ScreenHeight = 1080f;
		/// <summary>This machine's memory as SystemInfo reports it (0: the real size).</summary>
		public static void SetMemorySize(int megabytes) => SystemInfo.memory = megabytes;
	}
}
