/*
 * Covers level index 6, where the bully meeting the player starts a punch exchange: the player's
 * punch reforms him and completes the level, while four of his punches fail it.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 6: help friends against the bully at the basketball court.
public class BullyTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject bully;
	readonly AnimalBehaviour behaviour;

	public BullyTests()
	{
		level = new LevelScene(6);
		bully = Obj("Bully", level.Task("Help your friends"), "NPC", z: 0.8f);
		bully.AddComponent<NavMeshAgent>();
		bully.AddComponent<Animator>();
		bully.AddComponent<SphereCollider>().isTrigger = true;
		behaviour = bully.AddComponent<AnimalBehaviour>();
		behaviour.isBully = true;
	}

	// The player and the bully enter each other's triggers; the bully, within reach, punches.
	void Meet()
	{
		// Each side receives the other's collider, in this order, and one step lets the bully, 0.8
		// away on z, start punching.
		level.Play();
		level.Player.SendMessage("OnTriggerEnter", bully.GetComponent<SphereCollider>());
		bully.SendMessage("OnTriggerEnter", level.Player.GetComponent<CharacterController>());
		Host.Step();
	}

	[Fact]
	public void PunchingTheBullyReformsHimAndCompletesTheTask()
	{
		Meet();
		Assert.True(level.Refs.Attack.activeInHierarchy);
		Assert.True(bully.GetComponent<Animator>().GetBool("punch"));

		level.Menu.OnButtonPress("attack");
		Assert.True(level.PlayerAnimator.GetBool("punch"));
		Host.Run(1.2f);
		Assert.False(level.Refs.Attack.activeInHierarchy);
		Assert.True(bully.GetComponent<Animator>().GetBool("hit"));
		Assert.False(behaviour.isBully);
		// The reward lands between 3.1 and 3.2 seconds after the attack press, together with the
		// apology bubble.
		Host.Run(1.9f);
		Assert.Equal(0, UserPrefs.CurrentXpPoints);
		Host.Run(0.1f);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.Equal(" Sorry !I won't bother you again", GameObject.Find("ChatCanvas(Clone)").GetComponentInChildren<ChatPanel>()._text.text);
		Assert.Contains("GamePlay:LevelComplete:7", Log.ToString());
	}

	[Fact]
	public void TheBullysFourthPunchFailsTheTask()
	{
		Meet();
		for (int punch = 1; punch <= 4; punch++)
		{
			Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());
			// Each call stands for one bully punch landing, and the failure must not appear before
			// the fourth.
			behaviour.DescreaseHealth();
			Assert.True(level.PlayerAnimator.GetBool("hit"));
			Host.Step();
		}
		Assert.Contains("GamePlay:LevelFailed:7", Log.ToString());
	}
}
