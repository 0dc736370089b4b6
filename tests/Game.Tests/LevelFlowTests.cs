/*
 * Checks the quest flow of a level-0 scene: the preview camera and typed mission text at start,
 * the switch between tasks after TaskComplete, and the complete and fail screens with their logs
 * and sounds.
 */
using UnityEngine;
using Xunit;

public class LevelFlowTests : GameTest
{
	[Fact]
	public void TasksRunInOrderAndTheLastCompletesTheLevel()
	{
		var level = new LevelScene(0);
		GameObject first = level.Task("Ring the bell");
		GameObject second = level.Task("Run away");
		// The first task is moved to x 10 and its StartPosition to world (1, 0, 2); after one
		// frame the player stands there and CamShow sits at CamPosition1, (10, 0, 0) + (0, 3, -5)
		// = (10, 3, -5).
		level.Player.transform.position = new Vector3(5, 0, 5);
		first.transform.position = new Vector3(10, 0, 0);
		first.transform.FindChild("StartPosition").position = new Vector3(1, 0, 2);

		Host.Step();
		Assert.Equal(new Vector3(10, 3, -5), level.CamShow.transform.position);
		Assert.Contains("Ad requested", Log.ToString());
		Assert.Equal(1f, Time.timeScale);
		Assert.True(first.activeInHierarchy);
		Assert.False(second.activeInHierarchy);
		Assert.Equal(new Vector3(1, 0, 2), level.Player.transform.position);
		Assert.True(level.CamShow.enabled);
		Assert.False(level.MainCamera.enabled);
		Assert.False(level.Timer.afterPriview);
		Assert.Equal("R", GameObject.Find("MissionDiscription(Clone)").GetComponentInChildren<UnityEngine.UI.Text>().text);

		// Timeline from the first frame: the mission text is gone by 4.5 s, the main camera takes
		// over by 5.5 s, and afterPriview is set by 6.5 s.
		Host.Run(4.5f);
		Assert.Null(GameObject.Find("MissionDiscription(Clone)"));
		Host.Run(1f);
		Assert.True(level.MainCamera.enabled);
		Assert.False(level.CamShow.enabled);
		Host.Run(1f);
		Assert.True(level.Timer.afterPriview);

		// The next task appears between 2.9 and 3.1 s after TaskComplete, and nothing is unlocked
		// until the last task completes, which stores 1.
		level.Quest.TaskComplete();
		Host.Run(2.9f);
		Assert.True(first.activeInHierarchy);
		Host.Run(0.2f);
		Assert.False(first.activeInHierarchy);
		Assert.True(second.activeInHierarchy);
		Assert.False(level.Refs.Help.activeInHierarchy);
		Assert.Equal(0, PlayerPrefs.GetInt("UnlockedLevel", 0));

		level.Quest.TaskComplete();
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel", 0));
		Assert.True(level.Particles.LevelComplete.activeInHierarchy);
		Assert.True(level.Controller.isBusy);
		Assert.Contains("GamePlay:LevelComplete:1", Log.ToString());
		Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "LEVELCOMPLETIONSOUND");
		// The complete screen appears between 3.9 and 4.1 s, and time is stopped after it.
		Host.Run(3.9f);
		Assert.Null(GameObject.FindWithTag("LevelComplete"));
		Host.Run(0.2f);
		Assert.NotNull(GameObject.FindWithTag("LevelComplete"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AFailShowsTheFailScreenOnce()
	{
		var level = new LevelScene(0).Play();

		// TaskFail twice still gives one screen, one log line and one sound, and the HUD fades to
		// alpha 0 at once.
		level.Quest.TaskFail();
		level.Quest.TaskFail();
		Assert.Equal(0f, level.Hud.GetComponent<CanvasGroup>().alpha);
		Host.Run(3.1f);

		Assert.Single(GameObject.FindGameObjectsWithTag("LevelFail"));
		Assert.Contains("GamePlay:LevelFailed:1", Log.ToString());
		Assert.Single(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "LEVELFAIL");
	}
}
