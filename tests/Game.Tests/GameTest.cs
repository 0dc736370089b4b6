using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each test starts from an empty scene, time 0, nothing saved, level index 0.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Constants.selectedLevel = 0;
		UserPrefs.Load();
	}

	/// <summary>A scene object, as the scene file would hold it.</summary>
	protected static GameObject Make(string name, Transform parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject { name = name };
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>An object holding a Text, as a UI label would.</summary>
	protected static Text Label(string name, Transform parent = null) => Make(name, parent).AddComponent<Text>();

	/// <summary>Sets a private [SerializeField] field, as the Inspector does.</summary>
	protected static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
