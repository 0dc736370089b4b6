/*
 * Checks how InteractionManager reacts when the player enters and exits triggers. Pickup and use
 * items, students, bullies and doors each show their HUD button and set the matching To* target,
 * and exits clear them. The tests also cover a held crowbar turning the locker's Pickup into Use,
 * and a conference door that stays shut until the fire alarm is used. They also check that exits
 * are ignored while a pickup is in progress, and that completing a task destroys its objects and
 * hides the buttons.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// InteractionManager's trigger enter/exit offers the HUD buttons and keeps the To* targets.
public class ContextButtonTests : InteractionTest
{
	InteractionManager Im => Level.Interaction;

	public ContextButtonTests() : base(2) { }

	[Fact]
	public void PickupAndUseItemsOfferTheirButtonsWhileThePlayerIsIn()
	{
		GameObject book = Item("Book", "PickupItem"), desk = Item("Desk", "UseItem");
		Level.Play();

		Enter(book);
		Assert.True(Refs.Pickup.activeInHierarchy);
		Assert.Same(book, Im.ToPickUp);
		Exit(book);
		Assert.False(Refs.Pickup.activeInHierarchy);
		Assert.Null(Im.ToPickUp);

		Enter(desk);
		Assert.True(Refs.Use.activeInHierarchy);
		Assert.Same(desk, Im.ToUse);
		Exit(desk);
		Assert.False(Refs.Use.activeInHierarchy);
		Assert.Null(Im.ToUse);
	}

	[Fact]
	public void OnlyAUsableHeldItemTradesPickupForUse()
	{
		GameObject book = Item("Book", "PickupItem"), crowbar = Item("Crowbar", "PickupItem"), locker = Item("Locker", "UseItem");
		Level.Play();

		// With only a plain book in range, entering the locker keeps Pickup and leaves ToUse null.
		// Once the crowbar is in hand, the same locker offers Use instead.
		Enter(book);
		Enter(locker);
		Assert.True(Refs.Pickup.activeInHierarchy);
		Assert.False(Refs.Use.activeInHierarchy);
		Assert.Null(Im.ToUse);
		Exit(locker);
		Exit(book);

		Enter(crowbar);
		Press("pickup");
		Level.Hand.PickInHand();
		Enter(locker);
		Assert.False(Refs.Pickup.activeInHierarchy);
		Assert.True(Refs.Use.activeInHierarchy);
		Assert.Same(locker, Im.ToUse);
	}

	[Fact]
	public void AStudentOffersTalkAndHelpAndABullyAttack()
	{
		GameObject friend = Npc("Friend", false), bully = Npc("Bully", true);
		Level.Play();

		Enter(friend);
		Assert.True(Refs.Talk.activeInHierarchy && Refs.Help.activeInHierarchy);
		Assert.False(Refs.Attack.activeInHierarchy);
		Assert.Same(friend, Im.ToTalk);
		Assert.Same(friend, Im.ToHelp);
		Exit(friend);
		Assert.False(Refs.Talk.activeInHierarchy || Refs.Help.activeInHierarchy);
		Assert.Null(Im.ToTalk);

		Enter(bully);
		Assert.True(Refs.Attack.activeInHierarchy);
		Assert.Null(Im.ToTalk);
		Assert.Same(bully, Im.ToHit);
	}

	[Fact]
	public void ADoorOpensShortlyAfterThePlayerComesAndClosesWhenTheyLeave()
	{
		OpenBehaviour door = Door("ClassDoor");
		Level.Play();

		Enter(door.gameObject);
		Assert.Same(door.gameObject, Im.ToOpen);
		// The door opens between 0.5 s and 0.7 s after entry, is mid-swing 0.5 s later, and
		// settles at about 90 degrees.
		Host.Run(0.5f);
		Assert.False(door.open);
		Host.Run(0.2f);
		Assert.True(door.open);
		Host.Run(0.5f);
		float swinging = door.TargetObj.localEulerAngles.y;
		Assert.InRange(swinging, 10f, 80f);
		Host.Run(3f);
		Assert.InRange(door.TargetObj.localEulerAngles.y, 89f, 90f);

		// The exit is sent both to the door and, through Exit, to the player, so both sides see
		// the player leave.
		door.gameObject.SendMessage("OnTriggerExit", Level.Player.GetComponent<Collider>());
		Exit(door.gameObject);
		Assert.False(door.open);
		Assert.Null(Im.ToOpen);
		Host.Run(3f);
		Assert.InRange(door.TargetObj.localEulerAngles.y, 0f, 1f);
	}

	[Fact]
	public void TheConferenceDoorStaysShutUntilTheFireAlarm()
	{
		OpenBehaviour door = Door("ConferenceDoor");
		var alarm = Obj("FireAlarm").AddComponent<FireAlarmAction>();
		alarm.Teachers_parent = Obj("Teachers");
		Level.Play();

		Enter(door.gameObject);
		Host.Run(1f);
		Assert.False(door.open);
		Assert.Equal(1, Level.Talking.HelpIndex);
		Assert.Equal("First Use Fire Alarm to move teachers out", DialogText);
		Exit(door.gameObject);

		alarm.UseFireAlarm();
		Enter(door.gameObject);
		Assert.Equal(2, Level.Talking.HelpIndex);
		Host.Run(0.7f);
		Assert.True(door.open);
	}

	[Fact]
	public void ExitsChangeNothingWhilePicking()
	{
		GameObject book = Item("Book", "PickupItem"), desk = Item("Desk", "UseItem");
		Level.Play();

		Enter(desk);
		Enter(book);
		// Pickup is pressed without PickInHand, so the pick is still in progress, and the exits
		// that follow leave the buttons and targets as they were.
		Press("pickup");
		Exit(book);
		Exit(desk);
		Assert.True(Refs.Pickup.activeInHierarchy && Refs.Use.activeInHierarchy);
		Assert.Same(book, Im.ToPickUp);
		Assert.Same(desk, Im.ToUse);
	}

	[Fact]
	public void ANewTaskDestroysTheTargetsAndHidesTheButtons()
	{
		Level.Task("First");
		Level.Task("Second");
		GameObject book = Item("Book", "PickupItem"), desk = Item("Desk", "UseItem");
		OpenBehaviour door = Door("ClassDoor");
		Level.Play();
		Enter(desk);
		Enter(book);
		Enter(door.gameObject);

		Level.Quest.TaskComplete();
		Host.Run(3.1f);

		// Destroyed Unity objects test as false, so these assert that completing the task
		// destroyed the book, the desk and the door within 3.1 s.
		Assert.False(book);
		Assert.False(desk);
		Assert.False(door);
		Assert.False(Refs.Pickup.activeInHierarchy || Refs.Use.activeInHierarchy);
	}
}
