/*
 * Checks the level-2 player controller through simulated joystick input and direct calls. Walking
 * covers 1.5 units a second and running 3.5, and holding Up advances the player even with the axis
 * at zero. The horizontal axis turns the player without moving them. Other tests cover a busy flag
 * that ignores input, a fallen player snapping back to ground height, failure on the fourth hit,
 * and an attack that reaches only a nearby bully.
 */
using UnityEngine;
using Xunit;

public class MovementTests : GameTest
{
	readonly LevelScene level;
	readonly Transform player;

	public MovementTests()
	{
		level = new LevelScene(2).Play();
		player = level.Player.transform;
	}

	[Fact]
	public void TheJoystickWalksRunsAndTurnsThePlayer()
	{
		ETCInput.SetAxis("Vertical", 1f);
		Host.Run(1f);
		Assert.Equal(1.5f, player.position.z, 3);
		Assert.True(level.PlayerAnimator.GetFloat("motion") > 0.9f);

		level.Controller.RunOrWalk();
		Host.Run(1f);
		// After one second at the walk speed of 1.5, one second of running at 3.5 per second
		// reaches z = 5.
		Assert.Equal(1.5f + 3.5f, player.position.z, 3);
		Assert.True(level.PlayerAnimator.GetFloat("motion") > 1.9f);

		ETCInput.SetAxis("Vertical", 0f);
		ETCInput.SetButton("Up", true);
		Host.Run(1f);
		// With the vertical axis at zero, holding Up still moves the player at run speed, from 5
		// to 8.5.
		Assert.Equal(8.5f, player.position.z, 3);

		ETCInput.SetButton("Up", false);
		level.Controller.RunOrWalk();
		ETCInput.SetAxis("Vertical", -1f);
		Host.Run(1f);
		// Back at walking pace, full reverse moves at half the walk speed: 8.5 - 0.75 = 7.75.
		Assert.Equal(7.75f, player.position.z, 3);

		ETCInput.SetAxis("Vertical", 0f);
		ETCInput.SetAxis("Horizontal", 1f);
		Host.Run(1f);
		// The turn rate works out to 50 * 3.5 / 1.2, about 145.8 degrees in one second, and
		// turning leaves the position unchanged.
		Assert.Equal(50 * 3.5f / 1.2f, player.eulerAngles.y, 1);
		Assert.Equal(7.75f, player.position.z, 3);
	}

	[Fact]
	public void ABusyPlayerStaysAndAFallenOneReturnsToTheGround()
	{
		level.Controller.isBusy = true;
		ETCInput.SetAxis("Vertical", 1f);
		ETCInput.SetAxis("Horizontal", 1f);
		Host.Run(1f);
		Assert.Equal(Vector3.zero, player.position);
		Assert.Equal(0f, player.eulerAngles.y);

		player.position = new Vector3(2, -3, 4);
		Host.Step();
		Assert.Equal(new Vector3(2, 0, 4), player.position);
	}

	[Fact]
	public void TheFourthHitFailsTheTask()
	{
		for (int i = 0; i < 3; i++) level.Controller.ReduceHealth();
		Assert.True(level.PlayerAnimator.GetBool("hit"));
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());

		level.Controller.ReduceHealth();
		Assert.Contains("GamePlay:LevelFailed:3", Log.ToString());
		Host.Run(3.1f);
		Assert.NotNull(GameObject.FindWithTag("LevelFail"));
	}

	[Fact]
	public void TheAttackButtonHitsABullyWithinReachOnce()
	{
		// Only the bully 0.5 units away should be within reach of the attack; the one at 3 units
		// is the control.
		AnimalBehaviour near = Bully(0.5f), far = Bully(3f);
		Host.Step();

		level.Menu.OnButtonPress("attack");
		level.Menu.OnButtonPress("attack");
		Assert.True(level.PlayerAnimator.GetBool("punch"));
		Host.Run(3.5f);
		Assert.True(near.GetComponent<Animator>().GetBool("hit"));
		Assert.False(near.isBully);
		Assert.True(far.isBully);
		UserPrefs.Load();
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
	}

	AnimalBehaviour Bully(float distance)
	{
		GameObject bully = LevelScene.Obj("Bully", null, "NPC", z: distance);
		bully.AddComponent<NavMeshAgent>();
		bully.AddComponent<Animator>();
		bully.AddComponent<SphereCollider>().isTrigger = true;
		AnimalBehaviour behaviour = bully.AddComponent<AnimalBehaviour>();
		behaviour.isBully = true;
		return behaviour;
	}
}
