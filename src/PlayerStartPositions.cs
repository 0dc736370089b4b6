/*
 * Places the player at the start transform of the first task of the selected level, read from
 * QuestSystem's level list.
 */
using UnityEngine;

public class PlayerStartPositions : MonoBehaviour {
	public Transform Pos;

	public Transform player;
	private int value;
	
	private void SetPosition() {
		player.position = FindObjectOfType<QuestSystem>().AllLevels[Constants.selectedLevel].LevelTask[0].startPosition.position;
		player.eulerAngles= FindObjectOfType<QuestSystem>().AllLevels[Constants.selectedLevel].LevelTask[0].startPosition.eulerAngles;
	}
}
