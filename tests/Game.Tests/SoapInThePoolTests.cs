/*
 * Plays the pool level up to its hand-over. The pool sends the player to the admin, and the
 * admin's dialogue reveals the soap between 12.9 and 13.1 s later. Soap used at the pool then
 * turns on the Next task about 5 s on, without logging completion.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 20.
public class SoapInThePoolTests : SchoolLevelTest
{
	readonly GameObject next;
	public SoapInThePoolTests() : base(20) => next = Level.Task("Next");

	[Fact]
	public void TheAdminShowsTheSoapAndThePoolCompletesTheTaskOnce()
	{
		GameObject pool = Item("Pool", "UseItem"), desk = Item("Admin", "UseItem"), soap = Item("Soap", "PickupItem");
		pool.AddComponent<MixSoap>().soapEffect = Obj("Foam");
		pool.AddComponent<isSoapMixed>();
		var admin = desk.AddComponent<TalkToAdmin>();
		admin.Soap = soap;
		admin.Admin = Obj("AdminNpc");
		Level.Play();

		Use(pool);
		Assert.StartsWith("Go to the admin room", DialogText);
		// Help counts the dialogue stage: it is 1 after the pool and 2 once the soap shows.
		Assert.Equal(1, Help);
		Use(desk);
		Assert.Equal("Sir! I need extra swimming costume", Said);
		Host.Run(4.1f);
		Assert.StartsWith("Extra costume is not available", Said);
		Host.Run(5f);
		Assert.StartsWith("Wearing other girls' costume", DialogText);
		Host.Run(3.8f);
		Assert.False(On(soap));
		Host.Run(0.2f);
		Assert.True(On(soap));
		Assert.Equal(2, Help);

		Pick(soap);
		Assert.StartsWith("Now Go to the Swimming Pool", DialogText);
		Use(pool);
		Press("use");
		Assert.True(On(pool.GetComponent<MixSoap>().soapEffect));
		Assert.False(On(soap));
		Host.Run(4.9f);
		Assert.False(On(next));
		Host.Run(0.2f);
		Assert.True(On(next) && !Done);
	}
}
