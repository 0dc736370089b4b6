using UnityEngine;

/// <summary>
/// Saved settings and progress, kept through PlayerPrefs. Bools are stored as 0/1.
/// </summary>
public static class UserPrefs
{
	public static bool isSound = true;
	public static bool isMusic = true;
	/// <summary>
	/// Empty until the player enters a name.
	/// </summary>
	public static string Name = "";
	public static int CurrentXpPoints = 0;
	public static int MaxXpPoints = 100;

	/// <summary>
	/// Keys never saved get the defaults above.
	/// </summary>
	public static void Load()
	{
		isSound = PlayerPrefs.GetInt("isSound", 1) == 1;
		isMusic = PlayerPrefs.GetInt("isMusic", 1) == 1;
		Name = PlayerPrefs.GetString("Name", "");
		CurrentXpPoints = PlayerPrefs.GetInt("CurrentXpPoints", 0);
		MaxXpPoints = PlayerPrefs.GetInt("MaxXpPoints", 100);
	}

	public static void Save()
	{
		PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
		PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
		PlayerPrefs.SetString("Name", Name);
		PlayerPrefs.SetInt("CurrentXpPoints", CurrentXpPoints);
		PlayerPrefs.SetInt("MaxXpPoints", MaxXpPoints);
		PlayerPrefs.Save();
	}
}
