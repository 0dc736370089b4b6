using System.Reflection;
using UnityEngine;
using Xunit;
using static LevelScene;

// H1-H8: home tasks as task prefabs of level index 7 (objectives "Stand", "Go to", "Pick"...).
public class HomeTaskTests : InteractionTest
{
	GameObject t;
	public HomeTaskTests() : base(7) { }

	LevelScene L => Level;
	GameObject P => L.Player;
	void T() { t = L.Task("Home"); t.SetActive(false); }
	GameObject O(string n, string tag = null, bool on = true, float x = 0, float z = 0) { var g = Obj(n, t, tag, on, x, 0, z); g.AddComponent<BoxCollider>(); return g; }
	static C Add<C>(GameObject g) where C : Component { g.AddComponent<AudioSource>(); g.AddComponent<Animator>(); return g.AddComponent<C>(); }
	static C Npc<C>(GameObject g) where C : Component { g.AddComponent<NavMeshAgent>(); return Add<C>(g); }
	GameObject Drop(string n, GameObject to) { var g = O(n, "PickupItem"); g.AddComponent<DropTask>().DropPosition = to.transform; return g; }
	static GameObject Fx(GameObject g) => Obj("Fx", g, active: false);
	static bool On(GameObject g) => g.activeInHierarchy;
	static void In(GameObject g, GameObject c) => g.SendMessage("OnTriggerEnter", c.GetComponent<Collider>());
	static void Close(Transform a, Vector3 b, float d) => Assert.True(Vector3.Distance(a.position, b) < d);
	Vector3 Me => P.transform.position;
	void At(Transform x) => Near(x.position, Me);
	Animator A => L.PlayerAnimator;
	bool Busy => L.Controller.isBusy;
	string D => On(L.Tutorial.Dialog) ? DialogText : "";
	string G => L.Objectives.ObjectiveText.text;
	void Pick() { Press("pickup"); L.Hand.PickInHand(); }
	void Hold(GameObject i) { Enter(i); Pick(); }
	// Runs s seconds; QuestSystem.TaskComplete has then run n times.
	void W(float s, int n)
	{
		Host.Run(s);
		Assert.Equal(n, typeof(QuestSystem).GetField("taskNumber", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(L.Quest));
	}

	[Fact]
	public void LawnAndDirt()
	{
		T(); Prefab("Effects/grasscut", Obj("grasscut"));
		O("Lawn").AddComponent<LawnTask>().CuttingGrass = 1;
		GameObject mower = O("LawnMower", "UseItem"), grass = O("Grass"), dirt = O("Dirt"), vac = O("vacuum", "PickupItem"), air = Fx(vac);
		var m = Add<LawnMowerTask>(mower); m.Smoke = Fx(mower); m.Leaves = Fx(mower);
		grass.AddComponent<CleanTask>().grass = dirt.AddComponent<CleanTask>().dirt = true;
		L.Play();
		Enter(mower);
		m.AttachWithPlayer(P);
		Assert.True(On(m.Smoke) && mower.transform.parent == t.transform);
		W(1.1f, 0);
		Assert.Same(P.transform, mower.transform.parent);
		Assert.Equal(new Vector3(0.1f, 0.52f, 1.03f), mower.transform.localPosition);
		Assert.StartsWith("Stand", G);
		In(grass, mower);
		Assert.True(On(m.Leaves));
		W(.6f, 0);
		Assert.False(On(m.Leaves) || grass);
		Assert.True(GameObject.Find("grasscut(Clone)"));
		In(dirt, P);
		Assert.Equal("clean this dirt patch", D);
		Hold(vac); In(dirt, P);
		Assert.True(A.GetBool("vacuum") && On(air));
		W(1.1f, 0);
		Assert.False(On(air));
		W(.6f, 1);
		m.AttachWithPlayer(P);
		Assert.False(mower.transform.parent || On(m.Smoke));
		W(2, 1);
	}

	[Fact]
	public void Kitchen()
	{
		T(); GameObject stove = O("Stove"), pan = Drop("Pan", Obj("Spot", stove));
		var ck = Add<CookingTask>(stove);
		ck.Drop = stove.GetComponent<Collider>(); (ck.Cook = O("Cook").GetComponent<Collider>()).enabled = false;
		ck.fire = Fx(stove); ck.Smoke = Fx(stove); ck.finalposition = O("AtStove", z: 2).transform;
		T(); GameObject grill = O("Grill"), meat = Drop("Meat", grill);
		var b = Add<BBQTask>(grill);
		b.smoke = Fx(grill); (b.tc = grill.GetComponent<Collider>()).enabled = false; b.finalposition = t.transform;
		var f = O("Fridge").AddComponent<FridgeTask>(); (f.MeatColliderActive = meat.GetComponent<Collider>()).enabled = false;
		T(); GameObject ext = O("Extinguisher", "PickupItem"), spray = Fx(ext);
		var fire = O("Fire").AddComponent<FireTask>(); fire.fire = O("Flames"); fire.finalposition = t.transform;
		(fire.slidingDoor = O("Door")).AddComponent<OpenBehaviour>().TargetObj = t.transform;
		L.Play();
		Hold(pan); Pick();
		Assert.True(ck.Cook.enabled);
		ck.UseCookingStove();
		Assert.True(Busy); At(ck.finalposition);
		W(1.1f, 0);
		Assert.True(On(ck.fire) && !On(ck.Smoke));
		W(1, 0);
		Assert.True(On(ck.Smoke));
		W(3, 1); W(3, 1);
		b.BBQ();
		Assert.Equal("place meat on bbq grill", D);
		f.Open();
		W(1.1f, 1);
		Assert.True(f.MeatColliderActive.enabled);
		Hold(meat); f.Open();
		Assert.False(f.MeatColliderActive.enabled);
		Pick();
		Assert.True(b.HaveMeat && On(Refs.Use));
		b.BBQ();
		Assert.True(On(b.smoke));
		W(3.1f, 2); W(3, 2);
		Hold(ext); fire.RemoveFire();
		Assert.True(On(spray));
		W(6.1f, 2);
		Assert.False(On(fire.fire) || On(spray));
		Assert.StartsWith("Pick", G);
		W(3, 3);
	}

	[Fact]
	public void LaundryAndCarWash()
	{
		T(); GameObject washer = O("Washer"), cloths = Drop("Cloths", washer);
		var w = Add<WashTask>(washer);
		T(); GameObject sponge = O("Sponge", "PickupItem"), foam = Fx(sponge);
		var c = O("CarWash").AddComponent<CleanCarTask>();
		(c.Car = O("Car")).AddComponent<MeshRenderer>(); c.CleanMaterial = new Material(); c.finalposition = O("AtCar", x: 2).transform;
		L.Play();
		w.Wash();
		Assert.Equal("place Cloths in side Machine", D);
		Hold(cloths); Pick();
		Assert.True(w.hasCloths && On(Refs.Use));
		w.Wash();
		W(2.1f, 0);
		Assert.False(cloths);
		W(1, 1); W(3, 1);
		c.CleanCar();
		Assert.Equal("Use Sponge to clean", D);
		Hold(sponge); c.CleanCar();
		Assert.True(On(foam)); At(c.finalposition);
		W(6.1f, 2);
		Assert.Same(c.CleanMaterial, c.Car.GetComponent<MeshRenderer>().material);
	}

	[Fact]
	public void PetsAndPlants()
	{
		T(); var p = O("Play").AddComponent<PlayTask>();
		(p.direction = O("Dir").transform).eulerAngles = new Vector3(0, 90, 0);
		var cat = Npc<CatBallTask>(p.cat = O("Cat", x: 3));
		(cat.Target = O("Ball", z: 8).transform).gameObject.AddComponent<Rigidbody>().useGravity = false;
		cat.Player = P.transform; cat.catMout = Fx(p.cat).transform;
		T(); var feed = O("Bowl").AddComponent<FeedTask>();
		var pets = new[] { O("Dog", on: false), O("Rabbit", on: false) };
		O("Pets").AddComponent<FeedRandomAnimal>().Animals = pets;
		T(); var toy = O("Toy").AddComponent<FindTask>();
		T(); O("Plants").AddComponent<DropPlantTask>();
		var plants = new[] { Drop("Plant1", O("Pot1", z: 4)), Drop("Plant2", O("Pot2", z: 5)) };
		L.Play();
		p.ThrowBall();
		Assert.Equal(90f, P.transform.eulerAngles.y, 2);
		Assert.True(A.GetBool("throw"));
		W(1.5f, 0);
		Assert.True(cat.active);
		W(4, 0);
		Assert.Same(cat.catMout, cat.Target.parent);
		Close(p.cat.transform, Me, 2);
		W(5, 1);
		Assert.Single(pets, On);
		feed.Feed(); feed.Feed();
		W(3, 2);
		toy.Picked(); toy.Picked();
		W(3, 3);
		foreach (GameObject g in plants) { Hold(g); Pick(); }
		W(3.1f, 4);
	}

	[Fact]
	public void BusStop()
	{
		T(); GameObject stop = O("Stop", "BusStop");
		stop.AddComponent<BusStopTask>();
		var bus = O("Bus", z: 20).AddComponent<BussMove>();
		bus.wheel = new[] { O("Wheel").AddComponent<WheelRotate>() };
		bus.kids = new[] { O("Kid1", x: 5), O("Kid2", x: -5) };
		foreach (GameObject k in bus.kids) Npc<SchoolBusNpc>(k);
		L.Play();
		P.transform.position = Vector3.forward * 5;
		Host.Run(2);
		foreach (GameObject k in bus.kids) { Close(k.transform, Me, 1); In(k, stop); }
		W(1.1f, 0);
		Assert.DoesNotContain(bus.kids, On);
		Assert.NotEqual(0f, bus.wheel[0].transform.localEulerAngles.x);
		float z = bus.transform.position.z;
		W(1, 0);
		Assert.Equal(z + 4, bus.transform.position.z, 1);
		W(2, 1);
	}

	[Fact]
	public void TvAndPiano()
	{
		T(); var tv = Add<TvTask>(O("Tv"));
		var w = O("Sofa").AddComponent<WatchTask>();
		tv.TvImage = O("Image", on: false); w.finalposition = O("Seat", z: 3).transform;
		var pp = Add<PlayPiano>(O("Piano2", "UseItem"));
		pp.targetPosition = pp.transform; pp.Chair = Fx(pp.gameObject);
		T(); var pt = Add<PianoTask>(O("Piano"));
		pt.targetPosition = O("Stool", x: 2).transform; pt.Chair = O("Chair", on: false);
		GameObject ui = L.Menu.PianoUi;
		var pm = ui.AddComponent<PianoManager>(); pm.Source = ui.AddComponent<AudioSource>();
		L.Play();
		Enter(pp.gameObject); Press("use");
		Assert.True(On(pp.Chair) && On(ui) && Busy);
		pm.BackButton();
		Assert.False(On(pp.Chair) || On(ui) || Busy);
		w.Sit();
		Assert.Equal("Switch on Tv", D);
		var sound = tv.GetComponent<AudioSource>();
		tv.SwitchOnOrOff();
		Assert.True(On(tv.TvImage) && sound.isPlaying);
		w.Sit();
		Assert.True(A.GetBool("sit") && Busy); At(w.finalposition);
		W(6.1f, 0);
		Assert.True(A.GetBool("stand") && !Busy);
		tv.SwitchOnOrOff();
		Assert.False(On(tv.TvImage) || sound.isPlaying);
		W(5, 1);
		pt.PlayPiano();
		Assert.True(On(pt.Chair) && On(ui) && Busy); At(pt.targetPosition);
		pm.BackButton();
		Assert.True(On(pt.Chair) && !On(ui));
		Assert.StartsWith("Go to", G);
		W(1.6f, 2);
		Assert.False(On(pt.Chair));
	}

	[Fact]
	public void NeighboursTools()
	{
		T(); GameObject n = O("Neighbour"), wrong = O("Hammer", "wrongItem"), box = O("Toolbox", "PickupItem");
		var walk = Npc<NpcWalk>(n);
		var nt = n.AddComponent<NeighbourTask>();
		walk.Positions = new[] { O("P1", x: 4).transform, O("P2", x: 4, z: 4).transform }; nt.ToolPlacement = Fx(n).transform;
		Host.Run(1.2f);
		Close(walk.Positions[0], n.transform.position, .5f);
		L.Play();
		Near(walk.Positions[1].position, n.transform.position);
		In(n, P);
		Assert.Equal("Can you give me your tools", D);
		Hold(wrong); In(n, P);
		Assert.Equal("No ! that's not what i want!", D);
		Pick(); Hold(box); In(n, P);
		Assert.Equal("Thanks", D);
		Assert.True(n.GetComponent<Animator>().GetBool("pick") && Busy);
		Assert.Same(nt.ToolPlacement, box.transform.parent);
		W(3.1f, 1);
	}

	[Fact]
	public void Walkers()
	{
		T(); Npc<BoyFire>(O("Boy", z: 10)).Target = P.transform;
		var book = Npc<BookFind>(O("Reader", x: 10)); book.Target = O("Book").transform;
		Host.Run(2.5f);
		Assert.Equal("There is fire in the kitchen", D);
		Assert.False(book.active);
		Host.Run(3);
		Assert.Equal("", D);
	}
}
