/*
 * Checks how ObjectiveManager steps through a level's objective lines. Level 2 shows three lines
 * in order and hides the panel once it is advanced past the last one. Visible then swaps which of
 * the Up and down toggles is enabled and plays a thud sound. Level 15 has no lines, so the panel
 * hides on the first frame and the text set beforehand stays as it was.
 */
using UnityEngine;
using Xunit;

public class ObjectiveTests : GameTest
{
	[Fact]
	public void ObjectivesAdvanceAndThePanelHidesPastTheLastLine()
	{
		ObjectiveManager objectives = new LevelScene(2).Objectives;
		Host.Step();
		Assert.Equal("Find and pickup the banana peel.", objectives.ObjectiveText.text);
		Assert.True(objectives.Objective.activeInHierarchy);
		Assert.True(objectives.Up.enabled);
		Assert.False(objectives.down.enabled);

		objectives.NextObjective();
		Assert.Equal("Now go and stand at the position.", objectives.ObjectiveText.text);
		objectives.NextObjective();
		Assert.StartsWith("Your teacher will be coming down shortly. Throw", objectives.ObjectiveText.text);
		Assert.True(objectives.Objective.activeInHierarchy);
		objectives.NextObjective();
		Assert.False(objectives.Objective.activeInHierarchy);

		objectives.Visible();
		Assert.False(objectives.Up.enabled);
		Assert.True(objectives.down.enabled);
		Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "THUDSOUND");
	}

	[Fact]
	public void LevelFifteenHasNoLinesAndHidesThePanelAtStart()
	{
		ObjectiveManager objectives = new LevelScene(15).Objectives;
		objectives.ObjectiveText.text = "Objective";
		Host.Step();
		Assert.False(objectives.Objective.activeInHierarchy);
		Assert.Equal("Objective", objectives.ObjectiveText.text);
	}
}
