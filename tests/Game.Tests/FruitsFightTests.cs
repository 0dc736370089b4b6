/*
 * Plays the fruit-fight task. The constructor builds two NPC friends with fruit triggers, four
 * fruits, a parking-area trigger, tagged ground and a following task. Entering the area starts the
 * NPCs and shows the objective. The player picks, throws and scores hits until the fight ends and
 * the next task starts, while an NPC fetches and throws fruit on its own without scoring.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

public class FruitsFightTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject task, next, area;
	readonly FruitsFight fight;
	readonly Collider player;

	public FruitsFightTests()
	{
		level = new LevelScene(12);
		task = level.Task("Fruits fight");
		next = level.Task("Next");
		player = level.Player.GetComponent<CharacterController>();
		fight = Obj("FruitsFight", task).AddComponent<FruitsFight>();
		fight.hitCountText = Obj("HitCount", level.Hud, active: false);
		fight.hitCountText.AddComponent<Text>();
		fight.npcs = new[] { Npc(0), Npc(8) };
		// The fruits sit at x 1.5, -1.5 and two at 0. Each has a trigger box and a solid box, and
		// both are switched off while the fruit is held.
		fight.fruits = new[] { Fruit(1.5f), Fruit(-1.5f), Fruit(0), Fruit(0) };
		area = Obj("ParkingArea", task);
		area.AddComponent<StartStopTriggerBehavior>();
		Obj("Ground", task, "ground").AddComponent<BoxCollider>();
		level.Play();
	}

	GameObject Npc(float z)
	{
		GameObject npc = Obj("Friend", task, "LevelsNPC", z: z);
		npc.AddComponent<NavMeshAgent>();
		npc.AddComponent<Animator>();
		npc.AddComponent<NPCFollow>();
		npc.AddComponent<FruitsFightNpcController>().rightHand = Obj("RightHand", npc).transform;
		Obj("FruitTrigger", npc).AddComponent<BoxCollider>().isTrigger = true;
		return npc;
	}

	// Lying on the ground; the stand-in's bodies have no ground to rest on, so it lies without gravity.
	GameObject Fruit(float x)
	{
		GameObject fruit = Obj("FightFruits", task, "PickupItem", x: x);
		fruit.AddComponent<Rigidbody>().useGravity = false;
		fruit.AddComponent<BoxCollider>().isTrigger = true;
		fruit.AddComponent<BoxCollider>();
		fruit.AddComponent<FruitScript>();
		return fruit;
	}

	/// <summary>
	/// The hit target is the NPC's FruitTrigger child, not the NPC's own collider.
	/// </summary>
	Collider Target(int npc) => fight.npcs[npc].transform.FindChild("FruitTrigger").GetComponent<Collider>();

	void Pick(GameObject fruit)
	{
		level.Player.SendMessage("OnTriggerEnter", fruit.GetComponent<Collider>());
		level.Menu.OnButtonPress("pickup");
		level.Hand.PickInHand(); // the pick animation's event
	}

	void Throw()
	{
		level.Menu.OnButtonPress("use");
		Host.Step();
		level.Hand.Throw(); // the throw animation's event
	}

	[Fact]
	public void FourLiveHitsCompleteTheFightOnce()
	{
		// Entering twice checks that a repeated entry does not disturb the objective, and exiting
		// stops every NPC's behaviour.
		area.SendMessage("OnTriggerEnter", player);
		area.SendMessage("OnTriggerEnter", player);
		Assert.StartsWith("Now pick up fruits and throw at your friends.", level.Objectives.ObjectiveText.text);
		Assert.True(level.Objectives.Objective.activeInHierarchy);
		Assert.All(fight.npcs, n => Assert.True(n.GetComponent<FruitsFightNpcController>().startBehavior));
		area.SendMessage("OnTriggerExit", player);
		Assert.All(fight.npcs, n => Assert.False(n.GetComponent<FruitsFightNpcController>().startBehavior));

		GameObject fruit = fight.fruits[0];
		Pick(fruit);
		Assert.Same(level.Hand.RightHand, fruit.transform.parent);
		Assert.All(fruit.GetComponents<BoxCollider>(), c => Assert.False(c.enabled));
		Assert.Same(fruit, level.Interaction.ToUse);
		Throw();
		Assert.True(level.PlayerAnimator.GetBool("throw"));
		// The throw gives the fruit a velocity of (0, 1.3, 13), turns gravity on and marks the
		// fruit able to score.
		Assert.Equal("(0.00, 1.30, 13.00)", fruit.GetComponent<Rigidbody>().velocity.ToString());
		Assert.True(fruit.GetComponent<Rigidbody>().useGravity);
		Assert.True(fruit.GetComponent<FruitScript>().shouldHitNpc);
		Assert.All(fruit.GetComponents<BoxCollider>(), c => Assert.True(c.enabled));

		fruit.SendMessage("OnTriggerEnter", Target(0));
		Assert.Equal("Hit Count : 1", fight.hitCountText.GetComponent<Text>().text);
		// After touching the ground the fruit no longer scores, so the later hit on NPC 1 leaves
		// the count at 1.
		fruit.SendMessage("OnCollisionEnter", new Collision(GameObject.FindWithTag("ground").GetComponent<Collider>()));
		fruit.SendMessage("OnTriggerEnter", Target(1));
		Assert.Equal(1, fight.hitCount);

		for (int i = 1; i < 4; i++)
		{
			Pick(fight.fruits[i]);
			Throw();
			fight.fruits[i].SendMessage("OnTriggerEnter", Target(1));
		}
		// Fruit 3 already hit NPC 1 in the loop and scores again on NPC 0 before reaching the
		// ground, giving 5 hits. The fight then moves to the next task within 3.1 s without
		// logging level complete.
		fight.fruits[3].SendMessage("OnTriggerEnter", Target(0));
		Assert.Equal(5, fight.hitCount);
		Host.Run(3.1f);
		Assert.True(next.activeInHierarchy);
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
	}

	[Fact]
	public void AnNpcFetchesAFruitAndThrowsItAtAnotherWithoutScoring()
	{
		fight.fruits = new[] { fight.fruits[0], fight.fruits[1] };
		var thrower = fight.npcs[0].GetComponent<FruitsFightNpcController>();
		var walk = thrower.GetComponent<NPCFollow>();
		area.SendMessage("OnTriggerEnter", player);
		Host.Run(0.3f);
		GameObject fruit = thrower.fruitTarget;
		Assert.True(walk.startWalking);

		thrower.gameObject.SendMessage("OnTriggerEnter", fruit.GetComponent<Collider>());
		Assert.Same(thrower.rightHand, fruit.transform.parent);
		Host.Run(1.5f);
		// With the fruit in hand, the thrower picks the other NPC as its target within 1.5 s,
		// stops walking and starts the throw animation.
		Assert.Same(fight.npcs[1], thrower.humanTarget);
		Assert.False(walk.startWalking);
		Assert.True(thrower.GetComponent<Animator>().GetBool("throw"));

		thrower.Throw(); // the throw animation's event
		Assert.Null(fruit.transform.parent);
		float apart = Vector3.Distance(fruit.transform.position, fight.npcs[1].transform.position);
		Host.Step();
		// One step after release, the fruit must be more than 0.15 units closer to its target.
		Assert.True(Vector3.Distance(fruit.transform.position, fight.npcs[1].transform.position) < apart - 0.15f);
		fruit.SendMessage("OnTriggerEnter", Target(1));
		// An NPC's hit does not count, and the thrower goes back to fetching another fruit.
		Assert.Equal(0, fight.hitCount);
		Assert.NotNull(thrower.fruitTarget);
		Assert.False(thrower.isHumanTarget);
		Assert.True(walk.startWalking);
	}
}
