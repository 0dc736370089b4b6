/*
 * Drives the player's hand through the pickup flow on level 5 using the InteractionTest helpers.
 * Enter touches an item's trigger, Press fires a menu button, and PickInHand is called in place of
 * the pick animation's event. A second pickup press followed by PickInHand drops the held item
 * where its DropTask points, and the dropaschild and onPlaceDrop flags change how it lands. Other
 * tests cover a delayed reward, the janitor block, wrong items, and throwing a paper ball and a
 * fruit at once.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// HandPosition picks up, holds, drops and throws; DropTask places; PickupTask rewards.
public class PickUpTests : InteractionTest
{
	public PickUpTests() : base(5) { }

	string Objective => Level.Objectives.ObjectiveText.text;

	static GameObject DropItem(string name, Transform dropPosition)
	{
		GameObject item = Item(name, "PickupItem");
		// DropPosition is where the held item is released on the second pickup press and pick
		// event.
		item.AddComponent<DropTask>().DropPosition = dropPosition;
		return item;
	}

	// The Pickup button, then the pick animation's event.
	void PickUp(GameObject item)
	{
		Enter(item);
		Press("pickup");
		Level.Hand.PickInHand();
	}

	[Fact]
	public void APinIsPickedHeldAndDroppedOnTheChair()
	{
		var pinTask = Obj("PinTask").AddComponent<PinTask>();
		pinTask.sitPosition = Obj("SitPosition", active: false);
		pinTask.pinDropPosition = Obj("PinDropPosition", active: false, x: 2, y: 1, z: 3);
		pinTask.oldTeacher = Obj("OldTeacher");
		pinTask.teacher = Obj("Teacher", active: false);
		GameObject pin = DropItem("Pin", pinTask.pinDropPosition.transform);
		Level.Play();
		Assert.Equal("Pickup the pin.", Objective);

		Enter(pin);
		Press("pickup");
		Assert.True(pinTask.pinDropPosition.activeInHierarchy);
		Assert.Equal("Now place it on the teacher's chair in the front.", Objective);
		Assert.True(Level.PlayerAnimator.GetBool("pick"));

		Level.Hand.PickInHand();
		Assert.Same(Level.Hand.RightHand, pin.transform.parent);
		// While held, the pin is parented to the right hand at a fixed local offset and its box
		// collider is disabled.
		Assert.Equal(new Vector3(-0.1267f, 0.0347f, 0), pin.transform.localPosition);
		Assert.False(pin.GetComponent<BoxCollider>().enabled);
		// The pickup reference shows for about a second after the pick: on at 0.9 s and off by 1.1
		// s.
		Host.Run(0.9f);
		Assert.True(Refs.Pickup.activeInHierarchy);
		Host.Run(0.2f);
		Assert.False(Refs.Pickup.activeInHierarchy);

		// A second press and pick event drops the pin at the drop position, untags it and clears
		// ToPickUp. PinTask then shows the seat and moves to the next objective.
		Press("pickup");
		Level.Hand.PickInHand();
		Assert.Null(pin.transform.parent);
		Near(new Vector3(2, 1, 3), pin.transform.position);
		Assert.Equal("Untagged", pin.tag);
		Assert.Null(Level.Interaction.ToPickUp);
		Assert.True(pinTask.sitPosition.activeInHierarchy);
		Assert.Equal("Now get back to your seat in the back.", Objective);
	}

	[Fact]
	public void ADropWithNoTaskTypeCompletesTheTaskAsChildOrOnPlace()
	{
		Level.Task("First");
		Level.Task("Second");
		Transform shelf = Obj("Shelf", x: 2, y: 1, z: 3).transform, table = Obj("Table", x: 5, y: 0.8f, z: 5).transform;
		GameObject book = DropItem("Book", shelf), cup = DropItem("Cup", table);
		book.GetComponent<DropTask>().dropaschild = true;
		cup.GetComponent<DropTask>().onPlaceDrop = true;
		Level.Play();

		PickUp(book);
		// PickInHand is called again straight away, so the book goes to its shelf. With
		// dropaschild it becomes the shelf's child at zero local offset, yet no completion is
		// logged.
		Level.Hand.PickInHand();
		Assert.Same(shelf, book.transform.parent);
		Assert.Equal(Vector3.zero, book.transform.localPosition);
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());

		PickUp(cup);
		Vector3 held = cup.transform.position;
		Level.Hand.PickInHand();
		// With onPlaceDrop, the cup keeps its held x and z and takes the table's height of 0.8.
		// This drop, not the book's, logs the level complete.
		Near(new Vector3(held.x, 0.8f, held.z), cup.transform.position);
		Assert.Equal("Untagged", cup.tag);
		Assert.Contains("GamePlay:LevelComplete:6", Log.ToString());
	}

	[Fact]
	public void APickupTaskItemRewardsASecondAfterItIsInHand()
	{
		Obj("Pool").AddComponent<isSoapMixed>();
		GameObject soap = Item("Soap", "PickupItem");
		soap.AddComponent<PickupTask>();
		Level.Play();

		PickUp(soap);
		// The timer image appears only one second after the soap is in hand, along with the 5 XP
		// reward.
		Assert.False(Level.Timer.TimmerImage.activeInHierarchy);
		Host.Run(1f);
		Assert.True(Level.Timer.TimmerImage.activeInHierarchy);
		UserPrefs.Load();
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
	}

	[Fact]
	public void TheJanitorBlocksAPickupAndAWrongItemOnlyAnimates()
	{
		GameObject pin = Item("Pin", "PickupItem"), stone = Item("Stone", "wrongItem");
		Level.Play();

		// While JanitorisAround is true, the pickup button only shows the janitor dialog and the
		// pick flag stays false.
		Level.Hand.JanitorisAround = true;
		Enter(pin);
		Press("pickup");
		Assert.Equal("Janitor is There", DialogText);
		Assert.False(Level.PlayerAnimator.GetBool("pick"));

		Level.Hand.JanitorisAround = false;
		Enter(stone);
		Press("pickup");
		// An item tagged wrongItem plays pickitem instead of pick and leaves the objective on its
		// first line.
		Assert.True(Level.PlayerAnimator.GetBool("pickitem"));
		Assert.False(Level.PlayerAnimator.GetBool("pick"));
		Assert.Equal("Pickup the pin.", Objective);
	}

	[Fact]
	public void ThrowLaunchesWhatEachThrowerHolds()
	{
		var paper = Obj("ThrowPaperBall").AddComponent<ThrowPaperBall>();
		GameObject ball = paper.paperBall = Obj("PaperBall", Level.Hand.RightHand.gameObject);
		ball.AddComponent<Rigidbody>().useGravity = false;
		ball.AddComponent<SphereCollider>().enabled = false;
		paper.parkingTrigger = Obj("ParkingTrigger", active: false);
		paper.teacher = Obj("Teacher");
		paper.teacher.AddComponent<Animator>();
		paper.teacherOld = Obj("OldTeacher");
		var fight = Obj("FruitsFight").AddComponent<FruitsFight>();
		fight.hitCountText = Obj("HitCount", active: false);
		GameObject fruit = Item("FightFruits", "PickupItem");
		fruit.AddComponent<Rigidbody>().useGravity = false;
		fruit.AddComponent<FruitScript>();
		Level.Play();
		PickUp(fruit);
		Assert.Same(fruit, fight.currentFruit);

		// One Throw launches both the paper ball in the right hand and the fruit just picked. Each
		// gets a velocity, and Grabbed is cleared.
		Level.Hand.Throw();

		Assert.Null(ball.transform.parent);
		Assert.True(ball.GetComponent<Rigidbody>().velocity.magnitude > 2f);
		Assert.True(paper.parkingTrigger.activeInHierarchy);
		Assert.Null(fruit.transform.parent);
		Assert.True(fruit.GetComponent<Rigidbody>().velocity.magnitude > 10f);
		Assert.False(Level.Hand.Grabbed);
	}
}
