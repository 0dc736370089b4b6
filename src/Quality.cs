/*
 * On awake, picks a quality level by system memory: under 1800 MB selects HalfRes and disables the
 * listed NPCs, over 1800 MB selects FullRes, and exactly 1800 changes nothing.
 */
using UnityEngine;

public class Quality : MonoBehaviour {

	public string[] names;

	public GameObject[] npcs;

void Awake(){
	names = QualitySettings.names;
	if(SystemInfo.systemMemorySize < 1800){
	for (int i = 0; i < names.Length; i++)
	{
		if (names[i].Equals("HalfRes"))
		{
			QualitySettings.SetQualityLevel(i, true);
		}
		Debug.Log ("Unity: QualitySettings: HalfRes");
	}
	foreach (GameObject npc in npcs) {
		npc.SetActive(false);
	}
	}else if(SystemInfo.systemMemorySize > 1800){
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i].Equals("FullRes"))
			{
				QualitySettings.SetQualityLevel(i, true);
			}
			Debug.Log ("Unity: QualitySettings: FullRes");

		}
	}
	}
}
