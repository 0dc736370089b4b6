/*
 * Runs the dance-off level with two moves. The constructor builds the dance room trigger and its
 * hidden dance object, starts play and uses the room, and the tests answer each round right or
 * wrong.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 22.
public class DanceOffTests : SchoolLevelTest
{
	readonly DanceMoves dance;
	readonly GameObject hud;

	public DanceOffTests() : base(22)
	{
		GameObject room = Item("DanceRoom", "UseItem");
		var trigger = room.AddComponent<DancerRoomTrigger>();
		hud = trigger.DanceCanvas = Obj("DanceHud");
		trigger.DanceObj = Obj("Dance", active: false);
		Obj("PlayerDancePosition", trigger.DanceObj, z: 7);
		dance = trigger.DanceObj.AddComponent<DanceMoves>();
		dance.TotalMoves = 2;
		Level.Play();
		Use(room);
	}

	// Clicks the round's move (or another), which ends the round, then waits.
	void Move(bool right, float wait = 0.5f)
	{
		// Offsets the target move by 0 or 1, modulo 3, into Spin, Jump, Flip. For example, target
		// 2 sends Flip when right and Spin when wrong.
		int m = ((int)dance.TargetMove + (right ? 0 : 1)) % 3;
		dance.gameObject.SendMessage(new[] { "Spin", "Jump", "Flip" }[m]);
		Host.Run(wait);
	}

	[Fact]
	public void RightMovesInEveryRoundWin()
	{
		Assert.True(Level.Hud.GetComponent<CanvasGroup>().alpha == 0 && DialogText.StartsWith("You have to perform"));
		Host.Run(4.1f);
		Assert.StartsWith("Read and press", DialogText);
		Host.Run(3.8f);
		Assert.False(On(dance.gameObject));
		Host.Run(0.2f);
		Assert.True(Level.Player.transform.position.z == 7 && DialogText == "flip");
		Move(true);
		Assert.NotNull(GameObject.Find("Perfect(Clone)"));
		Assert.True(On(Level.Tutorial.Dialog) && DialogText == dance.TargetMove.ToString());
		Move(true);
		Move(true, 0);
		Assert.Equal(5, Xp);
		CompletesAfter(2);
		Assert.False(On(hud));
	}

	[Fact]
	public void AWrongMoveFails()
	{
		// 8.1 s is the same delay after which the win test sees the first round's move shown.
		Host.Run(8.1f);
		Move(false);
		Assert.NotNull(GameObject.Find("Fail(Clone)"));
		Move(true);
		Move(true, 0);
		Assert.False(On(hud));
		Assert.Contains("LevelFailed:23", Log.ToString());
	}
}
