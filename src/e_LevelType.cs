using UnityEngine;

/// <summary>
/// Levels by index: level1 is 0, as Constants.selectedLevel counts them.
/// </summary>
public enum e_LevelType
{
	level1 = 0,
	level2,
	level3,
	level4,
	level5,
	level6,
	level7,
	level8,
	level9,
	level10,
	level11,
	level12,
	level13,
	level14,
	level15
}
