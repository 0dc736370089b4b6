using UnityEngine;

/// <summary>
/// Globals shared by the scenes.
/// </summary>
public static class Constants
{
	/// <summary>
	/// Index of the level being played; 0 is the first level.
	/// </summary>
	public static int selectedLevel;

	/// <summary>
	/// Typed on the story paper in level 0's cutscene.
	/// </summary>
	public static string[] StoryLine = new string[]
	{"Today is June's first day at her new school. She waves goodbye to her mother and walks in, ready for anything."};
}
