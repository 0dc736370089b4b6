using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Each test starts from an empty scene, time 0, nothing saved, level index 0.
/// </summary>
public abstract class GameTest
{
	/// <summary>What the game logged (Debug.Log writes to the console).</summary>
	protected readonly StringWriter Log = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(Log);
		UnityEngine.Host.Reset();
		Constants.selectedLevel = 0;
		UserPrefs.Load();
	}

	/// <summary>Sets a private [SerializeField] field, as the Inspector does.</summary>
	protected static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
