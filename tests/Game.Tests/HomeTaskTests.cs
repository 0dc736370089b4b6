/*
 * Exercises the home task scripts in a level-7 InteractionTest scene. NewTask adds a hidden task
 * prefab, and Prop, DropItem and Effect build objects for it, so each test builds its tasks in the
 * order the quest runs them. The helpers feed the player's trigger and the HUD buttons, and Wait
 * advances time and then reads QuestSystem's private task counter, so each phase checks both the
 * elapsed time and how far the quest has got.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>The home tasks, as task prefabs of level index 7.</summary>
public class HomeTaskTests : InteractionTest
{
	/// <summary>
	/// The latest prefab from NewTask; Prop and DropItem put new objects under it, so NewTask must
	/// run before them.
	/// </summary>
	GameObject task;

	public HomeTaskTests() : base(7) { }

	GameObject Player => Level.Player;
	Vector3 PlayerPosition => Player.transform.position;
	bool PlayerBusy => Level.Controller.isBusy;
	string Objective => Level.Objectives.ObjectiveText.text;

	/// <summary>The dialog's text while it is shown, else "".</summary>
	string Dialog => Shown(Level.Tutorial.Dialog) ? DialogText : "";

	/// <summary>Adds a hidden task prefab; the props made next go in it.</summary>
	void NewTask()
	{
		task = Level.Task("Home");
		task.SetActive(false);
	}

	/// <summary>An object with a box collider in the latest task.</summary>
	GameObject Prop(string name, string tag = null, bool active = true, float right = 0, float forward = 0)
	{
		// Positions are local to the task: right is x, forward is z, and height is always 0.
		GameObject prop = Obj(name, task, tag, active, right, 0, forward);
		prop.AddComponent<BoxCollider>();
		return prop;
	}

	/// <summary>
	/// Every scripted prop gets an AudioSource and an Animator, added before the script itself.
	/// </summary>
	static TScript AddScript<TScript>(GameObject owner) where TScript : Component
	{
		owner.AddComponent<AudioSource>();
		owner.AddComponent<Animator>();
		return owner.AddComponent<TScript>();
	}

	/// <summary>
	/// Walkers add a NavMeshAgent on top, also before the script.
	/// </summary>
	static TScript AddWalker<TScript>(GameObject owner) where TScript : Component
	{
		owner.AddComponent<NavMeshAgent>();
		return AddScript<TScript>(owner);
	}

	/// <summary>A pickup item that DropTask places on dropPlace.</summary>
	GameObject DropItem(string name, GameObject dropPlace)
	{
		GameObject item = Prop(name, "PickupItem");
		item.AddComponent<DropTask>().DropPosition = dropPlace.transform;
		return item;
	}

	/// <summary>A hidden child standing for an effect.</summary>
	static GameObject Effect(GameObject owner) => Obj("Fx", owner, active: false);

	static bool Shown(GameObject target) => target.activeInHierarchy;

	/// <summary>Sends the visitor's collider to the trigger's OnTriggerEnter.</summary>
	static void Meet(GameObject trigger, GameObject visitor) => trigger.SendMessage("OnTriggerEnter", visitor.GetComponent<Collider>());

	static void AssertWithin(float distance, Transform mover, Vector3 target) => Assert.True(Vector3.Distance(mover.position, target) < distance);

	void AssertPlayerAt(Transform spot) => Near(spot.position, PlayerPosition);

	/// <summary>
	/// The press goes through the menu and PickInHand is then called directly; a second call while
	/// an item is held is how the tests place a DropItem on its drop place.
	/// </summary>
	void PressPickup()
	{
		Press("pickup");
		Level.Hand.PickInHand();
	}

	void PickUp(GameObject item)
	{
		Enter(item);
		PressPickup();
	}

	/// <summary>Runs the seconds, then checks how many times QuestSystem.TaskComplete has run.</summary>
	void Wait(float seconds, int completedTasks)
	{
		Host.Run(seconds);
		// GetField returns null if this private field is renamed, and GetValue on null then throws
		// in every Wait.
		FieldInfo taskNumber = typeof(QuestSystem).GetField("taskNumber", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Equal(completedTasks, taskNumber.GetValue(Level.Quest));
	}

	/// <summary>
	/// The first two AttachWithPlayer calls start the smoke at once, but the mower moves under the
	/// player, at a fixed local offset, only after about a second. Mowing grass shows leaves, then
	/// destroys the grass and spawns the grasscut clone. The dirt asks for the vacuum until it is
	/// held, then runs the vacuum animation and air; the task completes between 1.1 and 1.7 s
	/// later, and a third attach detaches the mower.
	/// </summary>
	[Fact]
	public void TheMowerCutsTheGrassAndTheVacuumCleansTheDirtUntilTheLawnIsDone()
	{
		NewTask();
		// Registered under this path so the grasscut clone can be found after the grass is cut.
		Prefab("Effects/grasscut", Obj("grasscut"));
		Prop("Lawn").AddComponent<LawnTask>().CuttingGrass = 1;
		GameObject mower = Prop("LawnMower", "UseItem"), grass = Prop("Grass"), dirt = Prop("Dirt");
		GameObject vacuum = Prop("vacuum", "PickupItem"), air = Effect(vacuum);
		var mowing = AddScript<LawnMowerTask>(mower);
		mowing.Smoke = Effect(mower);
		mowing.Leaves = Effect(mower);
		// Chained assignment: the dirt's CleanTask gets dirt = true and the grass's gets grass =
		// true.
		grass.AddComponent<CleanTask>().grass = dirt.AddComponent<CleanTask>().dirt = true;
		Level.Play();

		Enter(mower);
		mowing.AttachWithPlayer(Player);
		mowing.AttachWithPlayer(Player);
		Assert.True(Shown(mowing.Smoke) && mower.transform.parent == task.transform);
		Wait(1.1f, 0);
		Assert.Same(Player.transform, mower.transform.parent);
		Assert.Equal(new Vector3(0.1f, 0.52f, 1.03f), mower.transform.localPosition);
		Assert.StartsWith("Stand", Objective);
		Meet(grass, mower);
		Assert.True(Shown(mowing.Leaves));
		Wait(0.6f, 0);
		// A destroyed Unity object converts to false, so grass here asserts the grass was
		// destroyed.
		Assert.False(Shown(mowing.Leaves) || grass);
		Assert.True(GameObject.Find("grasscut(Clone)"));
		Meet(dirt, Player);
		Assert.Equal("clean this dirt patch", Dialog);
		PickUp(vacuum);
		Meet(dirt, Player);
		Assert.True(Level.PlayerAnimator.GetBool("vacuum") && Shown(air));
		Wait(1.1f, 0);
		Assert.False(Shown(air));
		Wait(0.6f, 1);
		mowing.AttachWithPlayer(Player);
		Assert.False(mower.transform.parent || Shown(mowing.Smoke));
		Wait(2, 1);
	}

	/// <summary>
	/// Three tasks in order: the stove, then the grill with the fridge, then the fire; each
	/// completes on the Wait where the expected count rises by one, and the follow-up Wait checks
	/// that no extra completion comes.
	/// </summary>
	[Fact]
	public void ThePanCooksTheFridgeMeatGrillsAndTheExtinguisherPutsOutTheFire()
	{
		NewTask();
		GameObject stove = Prop("Stove"), pan = DropItem("Pan", Obj("Spot", stove));
		var cooking = AddScript<CookingTask>(stove);
		cooking.Drop = stove.GetComponent<Collider>();
		cooking.Cook = Prop("Cook").GetComponent<Collider>();
		// The Cook collider starts disabled; placing the pan with the second press enables it.
		cooking.Cook.enabled = false;
		cooking.fire = Effect(stove);
		cooking.Smoke = Effect(stove);
		cooking.finalposition = Prop("AtStove", forward: 2).transform;
		NewTask();
		GameObject grill = Prop("Grill"), meat = DropItem("Meat", grill);
		var barbecue = AddScript<BBQTask>(grill);
		barbecue.smoke = Effect(grill);
		barbecue.tc = grill.GetComponent<Collider>();
		barbecue.tc.enabled = false;
		barbecue.finalposition = task.transform;
		var fridge = Prop("Fridge").AddComponent<FridgeTask>();
		fridge.MeatColliderActive = meat.GetComponent<Collider>();
		// Opening the fridge enables the meat's collider after about a second, and opening it
		// again once the meat is held disables it.
		fridge.MeatColliderActive.enabled = false;
		NewTask();
		GameObject extinguisher = Prop("Extinguisher", "PickupItem"), spray = Effect(extinguisher);
		var fire = Prop("Fire").AddComponent<FireTask>();
		fire.fire = Prop("Flames");
		fire.finalposition = task.transform;
		fire.slidingDoor = Prop("Door");
		fire.slidingDoor.AddComponent<OpenBehaviour>().TargetObj = task.transform;
		Level.Play();

		PickUp(pan);
		PressPickup();
		Assert.True(cooking.Cook.enabled);
		cooking.UseCookingStove();
		Assert.True(PlayerBusy);
		AssertPlayerAt(cooking.finalposition);
		Wait(1.1f, 0);
		Assert.True(Shown(cooking.fire) && !Shown(cooking.Smoke));
		Wait(1, 0);
		Assert.True(Shown(cooking.Smoke));
		// The stove completes between 2.1 and 5.1 s after UseCookingStove: fire first, then smoke
		// after about 2 s.
		Wait(3, 1);
		Wait(3, 1);
		// Without meat, BBQ only shows the prompt.
		barbecue.BBQ();
		Assert.Equal("place meat on bbq grill", Dialog);
		fridge.Open();
		Wait(1.1f, 1);
		Assert.True(fridge.MeatColliderActive.enabled);
		PickUp(meat);
		fridge.Open();
		Assert.False(fridge.MeatColliderActive.enabled);
		PressPickup();
		Assert.True(barbecue.HaveMeat && Shown(Refs.Use));
		barbecue.BBQ();
		Assert.True(Shown(barbecue.smoke));
		Wait(3.1f, 2);
		Wait(3, 2);
		PickUp(extinguisher);
		fire.RemoveFire();
		Assert.True(Shown(spray));
		// The flames and the spray are gone by 6.1 s, and the objective changes, but the third
		// completion comes only in the next 3 s.
		Wait(6.1f, 2);
		Assert.False(Shown(fire.fire) || Shown(spray));
		Assert.StartsWith("Pick", Objective);
		Wait(3, 3);
	}

	/// <summary>
	/// Wash without clothes shows a prompt; once they are placed, Wash destroys them within 2.1 s
	/// and completes within another second. The car wash likewise prompts for the sponge, then
	/// shows foam, moves the player to finalposition and swaps the car's material within 6.1 s.
	/// </summary>
	[Fact]
	public void TheClothesGoInTheWasherAndTheSpongeCleansTheCar()
	{
		NewTask();
		GameObject washer = Prop("Washer"), clothes = DropItem("Cloths", washer);
		var washing = AddScript<WashTask>(washer);
		NewTask();
		GameObject sponge = Prop("Sponge", "PickupItem"), foam = Effect(sponge);
		var carWash = Prop("CarWash").AddComponent<CleanCarTask>();
		carWash.Car = Prop("Car");
		carWash.Car.AddComponent<MeshRenderer>();
		carWash.CleanMaterial = new Material { name = "Clean" };
		carWash.finalposition = Prop("AtCar", right: 2).transform;
		Level.Play();

		washing.Wash();
		Assert.Equal("place Cloths in side Machine", Dialog);
		PickUp(clothes);
		PressPickup();
		Assert.True(washing.hasCloths && Shown(Refs.Use));
		washing.Wash();
		Wait(2.1f, 0);
		Assert.False(clothes);
		Wait(1, 1);
		Wait(3, 1);
		carWash.CleanCar();
		Assert.Equal("Use Sponge to clean", Dialog);
		PickUp(sponge);
		carWash.CleanCar();
		Assert.True(Shown(foam));
		AssertPlayerAt(carWash.finalposition);
		Wait(6.1f, 2);
		// Reading renderer.material in Unity gives an instance copy, whose name carries the "
		// (Instance)" suffix.
		Assert.Equal("Clean (Instance)", carWash.Car.GetComponent<MeshRenderer>().material.name);
	}

	/// <summary>
	/// Throwing turns the player to the Dir yaw of 90 and sets throw; the cat is active by 1.5 s,
	/// has the ball parented to its mouth and stands within 2 units of the player by 5.5 s, and the
	/// task completes by 10.5 s.
	/// </summary>
	[Fact]
	public void TheCatFetchesTheBallAPetIsFedTheToyIsFoundAndThePlantsArePotted()
	{
		NewTask();
		var play = Prop("Play").AddComponent<PlayTask>();
		play.direction = Prop("Dir").transform;
		play.direction.eulerAngles = new Vector3(0, 90, 0);
		play.cat = Prop("Cat", right: 3);
		var cat = AddWalker<CatBallTask>(play.cat);
		cat.Target = Prop("Ball", forward: 8).transform;
		cat.Target.gameObject.AddComponent<Rigidbody>().useGravity = false;
		cat.Player = Player.transform;
		cat.catMout = Effect(play.cat).transform;
		NewTask();
		var feeding = Prop("Bowl").AddComponent<FeedTask>();
		GameObject[] pets = { Prop("Dog", active: false), Prop("Rabbit", active: false) };
		Prop("Pets").AddComponent<FeedRandomAnimal>().Animals = pets;
		NewTask();
		var toy = Prop("Toy").AddComponent<FindTask>();
		NewTask();
		Prop("Plants").AddComponent<DropPlantTask>();
		GameObject[] plants = { DropItem("Plant1", Prop("Pot1", forward: 4)), DropItem("Plant2", Prop("Pot2", forward: 5)) };
		Level.Play();

		play.ThrowBall();
		Assert.Equal(90f, Player.transform.eulerAngles.y, 2);
		Assert.True(Level.PlayerAnimator.GetBool("throw"));
		Wait(1.5f, 0);
		Assert.True(cat.active);
		Wait(4, 0);
		Assert.Same(cat.catMout, cat.Target.parent);
		AssertWithin(2, play.cat.transform, PlayerPosition);
		Wait(5, 1);
		// Exactly one of the two hidden pets is shown once the feeding task begins.
		Assert.Single(pets, Shown);
		// Feed and then Picked are each called twice, yet each task adds only one completion.
		feeding.Feed();
		feeding.Feed();
		Wait(3, 2);
		toy.Picked();
		toy.Picked();
		Wait(3, 3);
		// Both plants must be placed before the fourth completion.
		foreach (GameObject plant in plants)
		{
			PickUp(plant);
			PressPickup();
		}
		Wait(3.1f, 4);
	}

	/// <summary>
	/// Both kids walk to within 1 unit of the player in 2 s. Then each kid meets the stop, and 1.1
	/// s later the kids are hidden, the wheel has turned, and the bus moves 4 units in z over the
	/// next second before completing.
	/// </summary>
	[Fact]
	public void TheKidsFollowThePlayerToTheBusStopAndTheBusDrivesOff()
	{
		NewTask();
		GameObject stop = Prop("Stop", "BusStop");
		stop.AddComponent<BusStopTask>();
		var bus = Prop("Bus", forward: 20).AddComponent<BussMove>();
		bus.wheel = new[] { Prop("Wheel").AddComponent<WheelRotate>() };
		bus.kids = new[] { Prop("Kid1", right: 5), Prop("Kid2", right: -5) };
		foreach (GameObject kid in bus.kids) AddWalker<SchoolBusNpc>(kid);
		Level.Play();

		Player.transform.position = Vector3.forward * 5;
		Host.Run(2);
		foreach (GameObject kid in bus.kids)
		{
			AssertWithin(1, kid.transform, PlayerPosition);
			Meet(kid, stop);
		}
		Wait(1.1f, 0);
		Assert.DoesNotContain(bus.kids, Shown);
		Assert.NotEqual(0f, bus.wheel[0].transform.localEulerAngles.x);
		float busStartZ = bus.transform.position.z;
		Wait(1, 0);
		Assert.Equal(busStartZ + 4, bus.transform.position.z, 1);
		Wait(2, 1);
	}

	[Fact]
	public void TheTvIsWatchedFromTheSofaAndThePianoIsPlayedUntilTheBackButton()
	{
		NewTask();
		var television = AddScript<TvTask>(Prop("Tv"));
		var sofa = Prop("Sofa").AddComponent<WatchTask>();
		television.TvImage = Prop("Image", active: false);
		sofa.finalposition = Prop("Seat", forward: 3).transform;
		var freePiano = AddScript<PlayPiano>(Prop("Piano2", "UseItem"));
		freePiano.targetPosition = freePiano.transform;
		freePiano.Chair = Effect(freePiano.gameObject);
		NewTask();
		var piano = AddScript<PianoTask>(Prop("Piano"));
		piano.targetPosition = Prop("Stool", right: 2).transform;
		piano.Chair = Prop("Chair", active: false);
		// The piano UI built by LevelScene under the menu, hidden at start.
		GameObject pianoUi = Level.Menu.PianoUi;
		var keyboard = pianoUi.AddComponent<PianoManager>();
		keyboard.Source = pianoUi.AddComponent<AudioSource>();
		Level.Play();

		// The free piano is used through its UseItem tag and the use button; BackButton undoes the
		// chair, the UI and the busy flag.
		Enter(freePiano.gameObject);
		Press("use");
		Assert.True(Shown(freePiano.Chair) && Shown(pianoUi) && PlayerBusy);
		keyboard.BackButton();
		Assert.False(Shown(freePiano.Chair) || Shown(pianoUi) || PlayerBusy);
		// The sofa asks for the TV until SwitchOnOrOff shows the image and plays sound; sitting
		// then sets sit and busy and moves the player, who stands again by 6.1 s.
		sofa.Sit();
		Assert.Equal("Switch on Tv", Dialog);
		var sound = television.GetComponent<AudioSource>();
		television.SwitchOnOrOff();
		Assert.True(Shown(television.TvImage) && sound.isPlaying);
		sofa.Sit();
		Assert.True(Level.PlayerAnimator.GetBool("sit") && PlayerBusy);
		AssertPlayerAt(sofa.finalposition);
		Wait(6.1f, 0);
		Assert.True(Level.PlayerAnimator.GetBool("stand") && !PlayerBusy);
		// Switching off completes the task within 5 s.
		television.SwitchOnOrOff();
		Assert.False(Shown(television.TvImage) || sound.isPlaying);
		Wait(5, 1);
		piano.PlayPiano();
		Assert.True(Shown(piano.Chair) && Shown(pianoUi) && PlayerBusy);
		AssertPlayerAt(piano.targetPosition);
		// The task piano's chair stays shown after BackButton and hides only when the task
		// completes, within 1.6 s.
		keyboard.BackButton();
		Assert.True(Shown(piano.Chair) && !Shown(pianoUi));
		Assert.StartsWith("Go to", Objective);
		Wait(1.6f, 2);
		Assert.False(Shown(piano.Chair));
	}

	[Fact]
	public void TheNeighbourWalksHisRoundAndTakesTheToolboxButNotTheHammer()
	{
		NewTask();
		// Task moved to z 9, so P1 and P2 lie at world (4, 0, 9) and (4, 0, 13).
		task.transform.position = new Vector3(0, 0, 9);
		GameObject neighbour = Prop("Neighbour"), hammer = Prop("Hammer", "wrongItem"), toolbox = Prop("Toolbox", "PickupItem");
		var walk = AddWalker<NpcWalk>(neighbour);
		var neighbourTask = neighbour.AddComponent<NeighbourTask>();
		walk.Positions = new[] { Prop("P1", right: 4).transform, Prop("P2", right: 4, forward: 4).transform };
		neighbourTask.ToolPlacement = Effect(neighbour).transform;
		// Before Play the neighbour walks for 1.2 s and gets within 0.5 of P1; by the end of
		// Play's run it stands at P2.
		Host.Run(1.2f);
		AssertWithin(0.5f, walk.Positions[0], neighbour.transform.position);
		Level.Play();

		Near(walk.Positions[1].position, neighbour.transform.position);
		Meet(neighbour, Player);
		Assert.Equal("Can you give me your tools", Dialog);
		// The hammer, tagged wrongItem, is refused, and a press drops it before the toolbox is
		// picked up.
		PickUp(hammer);
		Meet(neighbour, Player);
		Assert.Equal("No ! that's not what i want!", Dialog);
		PressPickup();
		PickUp(toolbox);
		Meet(neighbour, Player);
		// The toolbox is accepted: it goes under ToolPlacement, pick is set, the player is busy,
		// and the task completes within 3.1 s.
		Assert.Equal("Thanks", Dialog);
		Assert.True(neighbour.GetComponent<Animator>().GetBool("pick") && PlayerBusy);
		Assert.Same(neighbourTask.ToolPlacement, toolbox.transform.parent);
		Wait(3.1f, 1);
	}

	[Fact]
	public void TheBoyWalksUpToWarnOfTheFireAndTheReaderStopsAtHisBook()
	{
		NewTask();
		AddWalker<BoyFire>(Prop("Boy", forward: 10)).Target = Player.transform;
		var reader = AddWalker<BookFind>(Prop("Reader", right: 10));
		reader.Target = Prop("Book").transform;
		// Before Play, the boy's warning shows by 2.5 s while the reader is still not active; 3 s
		// later the dialog is hidden, which the Dialog helper reports as "".
		Host.Run(2.5f);
		Assert.Equal("There is fire in the kitchen", Dialog);
		Assert.False(reader.active);
		Host.Run(3);
		Assert.Equal("", Dialog);
	}
}
