/*
 * Plays the puncture level once. Using the car's trigger places the player at the car's
 * PlayerPosition, plays the tire sound between 2.9 and 3.1 s and logs completion between 4.9 and
 * 5.1 s.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>Puncture the car (level index 14).</summary>
public class PunctureCarTests : GameTest
{
	[Fact]
	public void UsingTheCarPuncturesItAndCompletesTheTask()
	{
		var level = new LevelScene(14);
		GameObject task = level.Task("Puncture the car");
		GameObject car = Obj("Car", task, x: 10, z: 10);
		GameObject carTrigger = Obj("CarTrigger", car, "UseItem", x: 1);
		carTrigger.AddComponent<BoxCollider>();
		var puncture = Obj("PunctureCar", task).AddComponent<PunctureCar>();
		puncture.car = car;
		puncture.playerPosition = Obj("PlayerPosition", car, x: 1.5f).transform;
		puncture.playerPosition.eulerAngles = new Vector3(0, 270, 0);
		level.Play();

		level.Player.SendMessage("OnTriggerEnter", carTrigger.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		Assert.True(level.Controller.isBusy);
		// The car stands at (10, 0, 10) and PlayerPosition sits 1.5 along x under it, which gives
		// (11.5, 0, 10).
		Assert.Equal(new Vector3(11.5f, 0, 10), level.Player.transform.position);
		Assert.Equal(270f, level.Player.transform.eulerAngles.y, 1);
		Assert.True(level.PlayerAnimator.GetBool("puncture"));
		// Pushes the vertical axis while the player is busy. The final position check shows the
		// player was not moved by it.
		ETCInput.SetAxis("Vertical", 1f);
		System.Func<bool> punctured = () => SoundManager.Instance.GetComponent<AudioSource>()?.played.Exists(c => c.name == "TIREPUNCTURE") == true;

		Host.Run(2.9f);
		Assert.False(punctured());
		Host.Run(0.2f);
		Assert.True(punctured());
		Host.Run(1.8f);
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
		Host.Run(0.2f);
		Assert.Contains("GamePlay:LevelComplete:15", Log.ToString());
		Assert.Equal(new Vector3(11.5f, 0, 10), level.Player.transform.position);
	}
}
