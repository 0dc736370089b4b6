/*
 * Exercises the NPC behaviours on objects built by Npc, with trigger meetings sent by SendMessage
 * and time advanced by Host. Students walk between their points and stop to face whoever is near.
 * Bullies chase and punch the player, and a hit reforms them, which completes the bully level but
 * only sets a flag in the cafeteria level. The remaining tests cover the class bell's run,
 * LookBehaviour, InvokeBehaviour's zones and WanderingAI.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

/// <summary>Students wander and face who they meet, bullies chase, punch and reform; the NPC helpers around them.</summary>
public class StudentTests : GameTest
{
	/// <summary>A student or bully as a level holds one: trigger sphere, agent, animator, head look, its points.</summary>
	internal static T Npc<T>(string name, float x, float z, bool bully, params Vector3[] points) where T : MonoBehaviour
	{
		// The companion components are added before T, so they already exist when T is added.
		GameObject npc = Obj(name, null, "NPC", x: x, z: z);
		npc.AddComponent<SphereCollider>();
		npc.AddComponent<NavMeshAgent>();
		npc.AddComponent<Animator>();
		npc.AddComponent<LookBehaviour>();
		T behaviour = npc.AddComponent<T>();
		Set(behaviour, "isBully", bully);
		GameObject parent = Obj(name + "Points");
		foreach (Vector3 p in points) Obj("Point", parent, x: p.x, z: p.z);
		// The points parent is always made, but it is linked only when points were given. A bully
		// built with none keeps its PointsArray unset.
		if (points.Length > 0) Set(behaviour, "PointsArray", parent.transform);
		return behaviour;
	}

	static float Motion(Component c) => Motion(c.gameObject);
	static float Motion(GameObject g) => g.GetComponent<Animator>().GetFloat("motion");
	static bool Near(Vector3 a, Vector3 b, float within = 0.001f) => Vector3.Distance(a, b) < within;

	[Fact]
	public void StudentWalksBetweenItsPointsAndWaitsFacingWhoIsNear()
	{
		var level = new LevelScene(0).Play();
		Vector3 a = new Vector3(10, 0, 6), b = new Vector3(10, 0, -6);
		AnimalBehaviour student = Npc<AnimalBehaviour>("Student", 10, 0, false, a, b);
		student.WalkSpeed = 3;
		student.WaitForSecond = 2;
		NavMeshAgent agent = student.GetComponent<NavMeshAgent>();
		Host.Step();
		// The student stands at (10, 0, 0) between a and b. Either point may come first, and the
		// other becomes second.
		Vector3 first = agent.destination, second = Near(first, a) ? b : a;
		Assert.True(Near(first, a) || Near(first, b));
		Assert.True(Motion(student) > 0);

		// Nobody near: on arrival it goes straight on to the other point.
		Host.Run(2f);
		Assert.True(Near(second, agent.destination));
		Assert.True(Motion(student) > 0);

		level.Player.transform.position = second + new Vector3(2, 0, 0);
		student.gameObject.SendMessage("OnTriggerEnter", level.Player.GetComponent<Collider>());
		// Six units took 2 s at speed 3, so the twelve units to second take 4 s. The student
		// arrives near 6 s and is checked at 6.5 s while waiting. Its 2 s wait ends near 8 s, when
		// the next check sees it leave for first.
		Host.Run(4.5f);
		Assert.True(Near(second, student.transform.position, 1.21f));
		Assert.Equal(0f, Motion(student));
		Assert.Equal(0f, agent.speed);
		Vector3 toPlayer = level.Player.transform.position - student.transform.position;
		// Forward must match the unit vector toward the player to within 0.05.
		Assert.True(Near(student.transform.forward, toPlayer * (1f / toPlayer.magnitude), 0.05f));

		Host.Run(1.5f);
		Assert.True(Near(first, agent.destination));
		Assert.True(agent.speed > 0 && Motion(student) > 0);
	}

	[Fact]
	public void BullyChasesThePlayerAndFourPunchesFailTheTask()
	{
		var level = new LevelScene(6).Play();
		AnimalBehaviour bully = Npc<AnimalBehaviour>("Bully", 0, 4, true);
		Host.Step();
		// After one step, the bully's trigger sphere has radius 1.5.
		Assert.Equal(1.5f, bully.GetComponent<SphereCollider>().radius);

		bully.gameObject.SendMessage("OnTriggerEnter", level.Player.GetComponent<Collider>());
		Host.Run(1f);
		Assert.Equal(1f, Motion(bully));
		Assert.True(Near(level.Player.transform.position, bully.GetComponent<NavMeshAgent>().destination));
		Assert.True(bully.transform.position.z < 3f);
		Host.Run(1.5f);
		Assert.True(Vector3.Distance(bully.transform.position, level.Player.transform.position) < 1.2f);
		Assert.True(bully.GetComponent<Animator>().GetBool("punch"));

		// Three hits leave the player hit but the level still running. The fourth fails level
		// index 6, which is logged as 7.
		for (int i = 0; i < 3; i++) bully.DescreaseHealth();
		Assert.True(level.PlayerAnimator.GetBool("hit"));
		Assert.DoesNotContain("LevelFailed", Log.ToString());
		bully.DescreaseHealth();
		Assert.Contains("GamePlay:LevelFailed:7", Log.ToString());
	}

	AnimalBehaviour BullyBeside(LevelScene level)
	{
		// The bully stands at z 0.8, and both trigger directions are sent: the bully notices the
		// player, and the player's interaction records the bully as the thing to hit.
		AnimalBehaviour bully = Npc<AnimalBehaviour>("Bully", 0, 0.8f, true);
		Host.Step();
		bully.gameObject.SendMessage("OnTriggerEnter", level.Player.GetComponent<Collider>());
		level.Player.SendMessage("OnTriggerEnter", bully.GetComponent<Collider>());
		Assert.Same(bully.gameObject, level.Interaction.ToHit);
		level.Menu.OnButtonPress("attack");
		return bully;
	}

	[Fact]
	public void HitBullyReformsAndCompletesTheBullyLevel()
	{
		var level = new LevelScene(6).Play();
		AnimalBehaviour bully = BullyBeside(level);
		// The reform lands between 1.1 and 1.3 s after the attack, and the reward and completion
		// follow within 2 s more.
		Host.Run(1.1f);
		Assert.True(bully.isBully);

		Host.Run(0.2f);
		Assert.False(bully.isBully);
		Assert.True(bully.GetComponent<Animator>().GetBool("hit"));
		Assert.False(level.Refs.Attack.activeInHierarchy);

		Host.Run(2f);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.Contains("GamePlay:LevelComplete:7", Log.ToString());
		Assert.Equal(" Sorry !I won't bother you again", GameObject.Find("ChatCanvas(Clone)").GetComponentInChildren<ChatPanel>()._text.text);
	}

	[Fact]
	public void BullyBeatenAtTheCafeteriaSetsItsFlagInsteadOfCompletingTheLevel()
	{
		var level = new LevelScene(17).Play();
		CafeteriaLevel cafeteria = Obj("Cafeteria").AddComponent<CafeteriaLevel>();
		Host.Step();
		cafeteria.isBullyBeaten = false; // its Start sets it true; cleared so the beating is seen to set it
		BullyBeside(level);
		// HelpIndex moves to 1 as soon as the attack is pressed.
		Assert.Equal(1, level.Talking.HelpIndex);

		// 3.3 s covers the reform. In this level it sets isBullyBeaten and moves the dialogue on
		// to the ATM, without completing the level.
		Host.Run(3.3f);
		Assert.True(cafeteria.isBullyBeaten);
		Assert.Equal("Now Go to ATM to draw some money", level.Tutorial.Dialog.GetComponentInChildren<Text>().text);
		Assert.DoesNotContain("LevelComplete", Log.ToString());
	}

	[Fact]
	public void LockerRoomPupilsRunToTheLockerRoomOnTheClassBellAndABullyReformsOnHit()
	{
		var level = new LevelScene(12).Play();
		ClassBellBehaviour bell = Obj("ClassBell").AddComponent<ClassBellBehaviour>();
		bell.NPC_Parent = Obj("NPCs");
		// Only the runner is parented under NPC_Parent. The bully, outside it, stays at x 5 when
		// the bell rings.
		LockerRoomNpcBehaviour runner = Npc<LockerRoomNpcBehaviour>("Pupil", 0, 0, false, Vector3.zero), bully = Npc<LockerRoomNpcBehaviour>("Bully", 5, 0, true);
		runner.transform.SetParent(bell.NPC_Parent.transform);
		runner._DestinationPoint = Obj("LockerRoom", x: 20).transform;
		NavMeshAgent agent = runner.GetComponent<NavMeshAgent>();
		Host.Step();

		bell.RingClassBell();
		Vector3 end = agent.destination;
		// The runner is sent to a spot 5 to 9 units off the locker room point at x 20, in both x
		// and z, rather than to the point itself.
		Assert.InRange(end.x, 25f, 29f);
		Assert.InRange(end.z, 5f, 9f);
		Assert.Equal(2f, Motion(runner));
		float before = Vector3.Distance(runner.transform.position, end);
		Host.Run(1f);
		// Running with motion 2, the runner closes 3 units in one second, checked to one decimal.
		Assert.Equal(before - 3f, Vector3.Distance(runner.transform.position, end), 1);
		Assert.Equal(5f, bully.transform.position.x);

		bully.hit_it();
		// The bully stops being one between 0.4 and 0.6 s after hit_it, and then runs with motion
		// 2.
		Host.Run(0.4f);
		Assert.True(bully.isBully);
		Host.Run(0.2f);
		Assert.False(bully.isBully);
		Assert.True(bully.GetComponent<Animator>().GetBool("hit"));
		Assert.Equal(2f, Motion(bully));
	}

	[Fact]
	public void LookBehaviourLooksAtAnNpcThatEntersAndLetsGoWhenItLeaves()
	{
		AnimalBehaviour a = Npc<AnimalBehaviour>("A", 0, 0, false, Vector3.zero), b = Npc<AnimalBehaviour>("B", 1, 0, false, new Vector3(1, 0, 0));
		Host.Step();
		LookBehaviour look = a.GetComponent<LookBehaviour>();
		// A coin flip decides whether it looks; the engine reports each meeting anew.
		for (int i = 0; i < 40 && !look.look; i++) a.gameObject.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
		Assert.True(look.look);
		Assert.Same(b.transform, look.target);
		// While looking, both the looker and the NPC it looks at stand still with motion 0.
		Assert.Equal(0f, Motion(a));
		Assert.Equal(0f, Motion(b));

		a.gameObject.SendMessage("OnTriggerExit", b.GetComponent<Collider>());
		Assert.False(look.look);
		Assert.Null(look.target);
	}

	[Fact]
	public void InvokeBehaviourWakesTheNpcsInsideItsTrigger()
	{
		AnimalBehaviour npc = Npc<AnimalBehaviour>("Student", 0, 0, false, Vector3.zero);
		GameObject pupil = Obj("Pupil", null, "class");
		pupil.AddComponent<SphereCollider>();
		Animator seated = pupil.AddComponent<Animator>();
		GameObject zone = Obj("Zone");
		zone.AddComponent<InvokeBehaviour>();
		Host.Step();
		bool Woken() => npc.enabled && npc.GetComponent<Animator>().enabled && npc.GetComponent<NavMeshAgent>().enabled;
		bool Asleep() => !npc.enabled && !npc.GetComponent<Animator>().enabled && !npc.GetComponent<NavMeshAgent>().enabled && !seated.enabled;
		// After the first step, the zone has switched off the NPC's behaviour, animator and agent,
		// and the class pupil's animator.
		Assert.True(Asleep());

		zone.SendMessage("OnTriggerEnter", npc.GetComponent<Collider>());
		zone.SendMessage("OnTriggerEnter", pupil.GetComponent<Collider>());
		Assert.True(Woken());
		Assert.True(seated.enabled);

		// A zone that does not check exits disables nothing at its start and ignores exits.
		GameObject open = Obj("OpenZone");
		open.AddComponent<InvokeBehaviour>().DontcheckExit = true;
		Host.Step();
		open.SendMessage("OnTriggerExit", npc.GetComponent<Collider>());
		Assert.True(Woken());

		// Exits from the zone that checks exits switch both back off.
		zone.SendMessage("OnTriggerExit", npc.GetComponent<Collider>());
		zone.SendMessage("OnTriggerExit", pupil.GetComponent<Collider>());
		Assert.True(Asleep());
	}

	[Fact]
	public void WanderingAIPicksANewPointNearTheLastOnlyWithItsNavmeshOn()
	{
		GameObject walker = Obj("Walker", null, "NPC");
		walker.AddComponent<Animator>();
		NavMeshAgent agent = walker.AddComponent<NavMeshAgent>();
		WanderingAI ai = walker.AddComponent<WanderingAI>();
		ai.wanderRadius = 6;
		Host.Step();
		Vector3 goal = agent.destination;
		Assert.Equal(0f, goal.y);
		Assert.Equal(1f, Motion(walker));
		Host.Run(3f);
		// Three seconds bring the walker within 0.02 of its goal. With enableNavmesh off, it picks
		// no new goal.
		Assert.True(Near(goal, walker.transform.position, 0.02f));
		Assert.Equal(goal, agent.destination);

		ai.enableNavmesh = true;
		Host.Step();
		Assert.NotEqual(goal, agent.destination);
		// The new goal lies within wanderRadius 6 of the last goal, again at y 0.
		Assert.True(Vector3.Distance(goal, agent.destination) <= 6f && agent.destination.y == 0f);
	}
}
