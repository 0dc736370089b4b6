// Stand-in for EasyTouch Controls' ETCInput (the on-screen joystick and buttons): the host sets the
// axes and buttons a player would move and press.
using System.Collections.Generic;

public static class ETCInput
{
	static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	static readonly Dictionary<string, int> held = new Dictionary<string, int>();

	public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
	public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
	// True only in the frame after the press.
	public static bool GetButtonDown(string buttonName) => held.TryGetValue(buttonName, out int frame) && frame == UnityEngine.Scene.frame;

	/// <summary>Host side: moves a joystick axis (-1..1).</summary>
	public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	/// <summary>Host side: presses or releases a button.</summary>
	public static void SetButton(string buttonName, bool down)
	{
		if (!down) held.Remove(buttonName);
		else if (!held.ContainsKey(buttonName)) held[buttonName] = UnityEngine.Scene.frame + 1;
	}
	internal static void Clear() { axes.Clear(); held.Clear(); }
}
