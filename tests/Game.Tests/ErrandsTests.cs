/*
 * Covers the short errand tasks of level 21 using the SchoolLevelTest helpers: the nurse's medical
 * box, the projector remote and erasers, the locker that needs the crowbar, the principal's
 * document, the classroom and Playerhere triggers, and moving out and in through the fade panel.
 * Using an unrelated desk between steps checks that stray uses change nothing and throw no
 * exception.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 21.
public class ErrandsTests : SchoolLevelTest
{
	public ErrandsTests() : base(21) { }

	[Fact]
	public void TheMedicalBoxBroughtToTheNurse()
	{
		GameObject nurse = Obj("Nurse"), ask = Item("Ask", "UseItem"), box = Item("MedicalBox", "PickupItem");
		nurse.AddComponent<Animator>();
		ask.transform.SetParent(nurse.transform);
		ask.AddComponent<FetchMedicalBox>();
		GameObject desk = Item("Desk", "UseItem");
		Level.Play();

		Use(desk);
		Exit(desk);
		Assert.DoesNotContain("Exception", Log.ToString());
		Use(ask);
		Assert.StartsWith("Plz hurry up find medical box", Said);
		// Asking the nurse starts a timer shown as 200. Bringing the box back then gives 10 XP in
		// total and makes the nurse stand.
		Assert.Equal("200", Timer);
		Exit(ask);
		Pick(box);
		Use(desk);
		Exit(desk);
		Use(ask);
		Assert.True(Xp == 10 && nurse.GetComponent<Animator>().GetBool("stand"));
		CompletesAfter(2);
	}

	[Fact]
	public void TheProjectorThenTheErasers()
	{
		GameObject remote = Item("Remote", "UseItem"), erasers = Item("Erasers", "PickupItem"), desk = Item("Desk", "UseItem");
		var use = remote.AddComponent<UseRemote>();
		use.projector = Obj("Projector");
		use.Erasers = erasers;
		(use.ErasersPlacementTrigger = desk).AddComponent<GetErasers>();
		Level.Play();

		Use(remote);
		Assert.True(On(use.projector) && Xp == 5);
		Assert.StartsWith("Teacher has punished you", DialogText);
		Host.Run(5.1f);
		// 5.1 s after the projector goes on, the erasers appear and the timer shows 149.
		Assert.True(On(erasers) && Timer == "149");
		Exit(remote);
		Pick(erasers);
		Use(remote);
		Exit(remote);
		Use(desk);
		Assert.Equal(10, Xp);
		CompletesAfter(2);
		Assert.DoesNotContain("Exception", Log.ToString());
	}

	OpenBehaviour Locker()
	{
		var locker = Item("Locker", "UseItem").AddComponent<OpenBehaviour>();
		locker.TargetObj = Obj("Lock", locker.gameObject).transform;
		locker.gameObject.AddComponent<LockerRoom>();
		Level.Play();
		return locker;
	}

	[Fact]
	public void TheLockerAsksForTheCrowbarAndOpensWithIt()
	{
		OpenBehaviour locker = Locker();
		GameObject desk = Item("Desk", "UseItem");
		Use(desk);
		Exit(desk);
		Assert.Equal(0, Help);
		Use(locker.gameObject);
		// The help index is 0 before the locker, 1 after it asks for the crowbar, and 2 once the
		// crowbar is picked.
		Assert.True(DialogText == "Find Crowbar" && Help == 1 && !locker.open);
		Exit(locker.gameObject);
		Pick(Item("Crowbar", "PickupItem"));
		Assert.Equal(2, Help);
		Use(desk);
		Exit(desk);
		Use(locker.gameObject);
		Assert.True(Xp == 5 && locker.open && !On(locker.TargetObj.gameObject));
		CompletesAfter(2);
		Assert.DoesNotContain("Exception", Log.ToString());
	}

	[Fact]
	public void ThePrincipalsDocument()
	{
		GameObject doc = Item("Document", "PickupItem");
		doc.AddComponent<PickupTask>();
		Obj("Office").AddComponent<PricipleOfficeDoc>().Principle = Obj("Principal");
		Level.Play();

		Touch(doc);
		Assert.Equal("Welcome to school!", Said);
		Pick(doc);
		Host.Run(1);
		Assert.Equal(5, Xp);
		CompletesAfter(2);
	}

	[Fact]
	public void TheClassroomCompletesOnce()
	{
		var cls = Obj("Class").AddComponent<ClassRoomTrigger>().gameObject;
		Level.Play();
		Touch(cls);
		// The second touch adds no XP, so the classroom completes only once.
		Touch(cls);
		Assert.Equal(5, Xp);
		CompletesAfter(1.5f);
	}

	[Fact]
	public void ThePlayerhereSpotCompletes()
	{
		var spot = Obj("Spot").AddComponent<Playerhere>().gameObject;
		Level.Play();
		Touch(spot);
		Assert.True(Done);
	}

	[Fact]
	public void MovingOutAndInWithTheFade()
	{
		GameObject outside = Item("MoveOutSide", null), inside = Item("MoveInSide", null);
		inside.transform.position = new Vector3(0, 0, 9);
		Level.Player.AddComponent<PlayerTrigger>();
		var fade = Level.Refs.FadePanel = Obj("Fade").AddComponent<CanvasGroup>();
		Level.Play();

		Enter(outside);
		Enter(inside);
		Host.Run(1.1f);
		// 1.1 s after entering inside, the fade panel is clear and the player stands at z 9, the
		// MoveInSide position.
		Assert.True(fade.alpha == 0 && Level.Player.transform.position.z == 9);
		Host.Run(4);
		Enter(inside);
		Assert.Equal(0, Level.Player.transform.position.z);
	}
}
