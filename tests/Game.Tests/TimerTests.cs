/*
 * Exercises the countdown in TimmerSystem. SetTimmer shows its value at once, but counting starts
 * only after a 5-second preview, and a second SetTimmer during a count leaves the count unchanged.
 * Reaching 0, or calling OffTimmer, hides the timer image. An object tagged LevelExit holds the
 * count still until that object is destroyed.
 */
using UnityEngine;
using Xunit;

public class TimerTests : GameTest
{
	readonly LevelScene level;
	readonly TimmerSystem timer;

	public TimerTests()
	{
		level = new LevelScene(0);
		level.Task("Ring the bell");
		timer = level.Timer;
	}

	[Fact]
	public void TheCountdownRunsAfterThePreviewAndEndsAtZero()
	{
		Host.Step();
		timer.SetTimmer(40);
		Assert.Equal("40", timer.TimmerText.text);
		Assert.True(timer.TimmerImage.activeInHierarchy);
		Host.Run(5f);
		Assert.Equal("40", timer.TimmerText.text);

		// The two runs add up to 16 seconds after SetTimmer; minus the 5-second preview, 11
		// seconds are counted, so 40 becomes 29.
		Host.Run(0.5f);
		Host.Run(10.5f);
		Assert.Equal("29", timer.TimmerText.text);
		timer.SetTimmer(10);
		Host.Step();
		Assert.Equal("29", timer.TimmerText.text);

		Host.Run(30f);
		Assert.Equal("0", timer.TimmerText.text);
		Assert.False(timer.TimmerImage.activeInHierarchy);
	}

	[Fact]
	public void OffTimmerStopsTheCountAndALevelExitFreezesIt()
	{
		level.Play();
		timer.SetTimmer(40);
		GameObject exit = LevelScene.Obj("Exit", null, "LevelExit");
		// While the exit object exists, the count holds at 40.
		Host.Run(3f);
		Assert.Equal("40", timer.TimmerText.text);

		Object.Destroy(exit);
		Host.Run(3f);
		Assert.Equal("37", timer.TimmerText.text);
		timer.OffTimmer();
		Host.Run(3f);
		Assert.Equal("0", timer.TimmerText.text);
		Assert.False(timer.TimmerImage.activeInHierarchy);

		// No 5-second wait applies this time: 10 falls to 8 within 1.5 seconds.
		timer.SetTimmer(10);
		Host.Run(1.5f);
		Assert.Equal("8", timer.TimmerText.text);
	}
}
