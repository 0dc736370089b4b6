// Stand-in for the engine's plain components and services: Animator keeps its parameters (no clips
// play), Camera projects with a fixed 60-degree perspective, AudioSource keeps what it plays, and
// Time, Input, Resources, PlayerPrefs, scene loading and the device queries the scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { W = 119 }
	public enum AvatarIKGoal { LeftHand = 2, RightHand = 3 }
	public enum RenderMode { ScreenSpaceOverlay = 0, WorldSpace = 2 }
	public enum FullScreenMovieControlMode { Hidden = 3 }
	public enum FullScreenMovieScalingMode { AspectFill = 2 }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<AvatarIKGoal, (Vector3 pos, float posWeight, Quaternion rot, float rotWeight)> goals = new Dictionary<AvatarIKGoal, (Vector3, float, Quaternion, float)>();
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		/// <summary>
		/// A trigger here stays set until ResetTrigger, since no transitions run; in Unity a
		/// transition that uses a trigger resets it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters[name] = false;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public void SetInteger(string name, int value) => parameters[name] = value;
		/// <summary>
		/// Only the state name is kept and layer and normalizedTime are ignored; Unity's Play
		/// starts that state.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) => playedState = stateName;
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { var g = Goal(goal); g.pos = goalPosition; goals[goal] = g; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { var g = Goal(goal); g.posWeight = value; goals[goal] = g; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { var g = Goal(goal); g.rot = goalRotation; goals[goal] = g; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { var g = Goal(goal); g.rotWeight = value; goals[goal] = g; }
		public void SetLookAtPosition(Vector3 lookAtPosition) => lookAt = lookAtPosition;
		public void SetLookAtWeight(float weight) => lookAtWeight = weight;
		(Vector3 pos, float posWeight, Quaternion rot, float rotWeight) Goal(AvatarIKGoal goal) => goals.TryGetValue(goal, out var g) ? g : (Vector3.zero, 0f, Quaternion.identity, 0f);

		// Host side: reading what the scripts set.
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		internal string playedState;
		public Vector3 GetIKPosition(AvatarIKGoal goal) => Goal(goal).pos;
		public float GetIKPositionWeight(AvatarIKGoal goal) => Goal(goal).posWeight;
		internal Vector3 lookAt;
		internal float lookAtWeight;
	}
	public class RuntimeAnimatorController : Object { }
	public struct AnimatorStateInfo { }
	public abstract class ScriptableObject : Object { }
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// The field of view is fixed here; Unity's Camera has a settable fieldOfView, 60 degrees
		/// by default.
		/// </summary>
		const float TanHalfFov = 0.57735027f; // tan(30 degrees): a 60-degree vertical field of view
		const float Aspect = Host.ScreenWidth / Host.ScreenHeight;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Scene.Live())
					if (g.activeInHierarchy && g.tag == "MainCamera")
						foreach (Camera c in g.GetComponents<Camera>()) if (c.enabled) return c;
				return null;
			}
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Host.ScreenWidth * 2f - 1f, ny = position.y / Host.ScreenHeight * 2f - 1f;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(nx * TanHalfFov * Aspect, ny * TanHalfFov, 1f)));
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Rotate(Quaternion.Inverse(transform.rotation), position - transform.position);
			if (Math.Abs(p.z) < 1e-6f) return new Vector3(0.5f, 0.5f, 0f);
			return new Vector3(0.5f + p.x / (p.z * TanHalfFov * Aspect) * 0.5f, 0.5f + p.y / (p.z * TanHalfFov) * 0.5f, p.z);
		}
	}

	public sealed class Canvas : Behaviour { public RenderMode renderMode { get; set; } }
	public sealed class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public sealed class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// The clip is only recorded; Unity plays it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
		/// <summary>Host side: the clips played with PlayOneShot, in order.</summary>
		public List<AudioClip> played { get; } = new List<AudioClip>();
	}
	public sealed class AudioClip : Object { }

	public class Renderer : Component
	{
		Material shared, own;
		// The engine gives each renderer its own copy of its material on first read.
		public Material material
		{
			get => own ?? (shared == null ? null : own = new Material { name = shared.name + " (Instance)", color = shared.color, mainTextureOffset = shared.mainTextureOffset });
			set { shared = value; own = null; }
		}
		public Material[] materials { get; set; } = new Material[0];
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Material : Object
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f);
		public Vector2 mainTextureOffset { get; set; }
	}
	public sealed class Sprite : Object { }
	public class TextAsset : Object
	{
		readonly string text;
		internal TextAsset(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool mouseDown;
		internal static void Clear() { mouse = Vector3.zero; mouseDown = false; }
		public static Vector3 mousePosition => mouse;
		// A touch device: no keyboard or gamepad buttons are ever held.
		public static bool GetButton(string buttonName) => false;
		public static bool GetKey(KeyCode key) => false;
		public static bool GetMouseButton(int button) => button == 0 && mouseDown;
	}

	public static class Resources
	{
		// A registered asset, else a TextAsset read from Resources/<path>.json or .txt beside the program.
		public static Object Load(string path)
		{
			Object asset = Host.Registered(path);
			if (asset != null) return asset;
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	/// <summary>Saved values, kept for the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static void Clear() => values.Clear();
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		/// <summary>
		/// Nothing is written to disk here, so saved values last only as long as the process;
		/// Unity's Save writes them to storage.
		/// </summary>
		public static void Save() { }
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Scene.loads.Add(new AsyncOperation { scene = name });
	}

	public static class QualitySettings
	{
		public static string[] names => new[] { "HalfRes", "FullRes" };
		/// <summary>
		/// Only logs the name; Unity switches to that quality level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => Debug.Log("Quality level: " + names[index]);
	}

	public static class SystemInfo
	{
		internal static int memory;
		public static int systemMemorySize => memory > 0 ? memory : (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
	}

	public static class Handheld
	{
		internal static string movie;
		/// <summary>Host side: the movie last asked for.</summary>
		public static string playedMovie => movie;
		/// <summary>
		/// Records the path and returns true without playing anything; Unity plays the movie full
		/// screen.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			movie = path;
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The load happens at the end of a frame once allowSceneActivation is true.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { scene = sceneName };
			Scene.loads.Add(op);
			return op;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour { }
	public class Text : Graphic { public string text { get; set; } = ""; }
	public class Image : Graphic { public float fillAmount { get; set; } = 1f; }
	public class Selectable : MonoBehaviour { public bool interactable { get; set; } = true; }
	public class Button : Selectable { }
}
