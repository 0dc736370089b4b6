/*
 * Groups tests of small behaviours that build their own objects without a LevelScene instance.
 * They cover a shark driven by the Move and Speed buttons and the axes, EasyTouch taps, layer
 * toggles and touch markers, and a follow camera plus the house check that swaps materials. They
 * also cover single-purpose scripts for IK, animator flags, random seat poses, texture scrolling,
 * a walking presenter, surface offset, self-removing effects and sprite lookup. Fields are set
 * before the first Host.Step or Host.Run so they are in place once frames run.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

public class SharkTests : GameTest
{
	GameObject shark, particle;
	Rigidbody body;
	Animator animator;

	public SharkTests()
	{
		// The shark starts at height 5 with gravity off, so only the controller moves it.
		// EffectiveHeight 6 is the cap that the pitch test reaches.
		shark = Obj("Shark", y: 5);
		body = shark.AddComponent<Rigidbody>();
		body.useGravity = false;
		animator = shark.AddComponent<Animator>();
		var controller = shark.AddComponent<SharkController>();
		particle = Obj("SpeedParticle", active: false);
		controller.SpeedPartical = particle;
		controller.isActive = true;
		controller.SwimSpeed = 5;
		controller.BoostSpeed = 10;
		controller.RotationSpeed = 30;
		controller.EffectiveHeight = 6;
	}

	[Fact]
	public void MoveSwimsForwardSpeedBoostsAndReleasingStops()
	{
		ETCInput.SetButton("Move", true);
		Host.Run(1f);
		// The swim speed of 5 shows up as forward velocity. A motion value of 0.5 marks plain
		// swimming, while 1 marks boosting.
		Assert.Equal(5f, body.velocity.z, 1);
		Assert.True(shark.transform.position.z > 2f);
		Assert.Equal(0.5f, animator.GetFloat("motion"));

		ETCInput.SetButton("Speed", true);
		Host.Run(0.2f);
		Assert.Equal(1f, animator.GetFloat("motion"));
		Assert.True(particle.activeInHierarchy);

		ETCInput.SetButton("Move", false);
		Host.Step();
		// Releasing Move clears velocity, motion and the speed particle within one frame, even
		// while Speed is still held.
		Assert.Equal(0f, body.velocity.magnitude);
		Assert.Equal(0f, animator.GetFloat("motion"));
		Assert.False(particle.activeInHierarchy);
	}

	[Fact]
	public void AxesPitchWithinTheClampTurnAndTheSurfaceCapsHeight()
	{
		ETCInput.SetButton("Move", true);
		ETCInput.SetAxis("Vertical", 1f);
		ETCInput.SetAxis("Horizontal", 1f);
		Host.Run(3f);

		// Pitch settles between 319 and 320 degrees, which is about -40. Three seconds of turning
		// at 30 degrees a second reads as 270, that is -90.
		Assert.InRange(shark.transform.localEulerAngles.x, 319f, 320f);
		Assert.Equal(270f, shark.transform.localEulerAngles.y, 0);
		// The height stops between 6 and 6.2 while the pitch still points upward, matching
		// EffectiveHeight 6.
		Assert.InRange(shark.transform.position.y, 6f, 6.2f);
	}

	[Fact]
	public void GroundAheadStopsThePush()
	{
		// A ground-tagged box at z 12 stops the shark within the first second, before it could
		// reach the box at swim speed 5.
		GameObject rock = Obj("Rock", tag: "ground", y: 5, z: 12);
		rock.AddComponent<BoxCollider>();
		ETCInput.SetButton("Move", true);
		Host.Run(1f);

		Assert.Equal(0f, body.velocity.magnitude);
		Assert.Equal(0f, animator.GetFloat("motion"));
	}
}

public class TouchTests : GameTest
{
	Camera camera;

	public TouchTests()
	{
		camera = Obj("Camera", tag: "MainCamera").AddComponent<Camera>();
	}

	/// <summary>
	/// EasyTouch events take screen positions, so a world point is projected through the test
	/// camera and scaled to pixels.
	/// </summary>
	Vector3 Screen(GameObject target)
	{
		Vector3 v = camera.WorldToViewportPoint(target.transform.position);
		return new Vector3(v.x * Host.ScreenWidth, v.y * Host.ScreenHeight, 0);
	}

	/// <summary>
	/// Both cubes start with this one material. After a tap, the tapped cube reads red while the
	/// other still reads Blue.
	/// </summary>
	static readonly Color Blue = new Color(0.23529412f, 0.56078434f, 0.7882353f);
	readonly Material shared = new Material { color = Blue };

	GameObject Cube(float x)
	{
		GameObject cube = Obj("Cube", x: x, z: 6);
		cube.AddComponent<BoxCollider>();
		cube.AddComponent<MeshRenderer>().material = shared;
		return cube;
	}

	[Fact]
	public void TappingACubeTurnsItRedAndThePreviousOneBack()
	{
		Obj("Selector").AddComponent<CubeSelect>();
		GameObject first = Cube(-1), second = Cube(1);
		Host.Step();

		EasyTouch.RaiseSimpleTap(0, Screen(first));
		Assert.Equal(Color.red, first.GetComponent<Renderer>().material.color);
		Assert.Equal(Blue, second.GetComponent<Renderer>().material.color);
		EasyTouch.RaiseSimpleTap(0, Screen(second));
		Assert.Equal(Color.red, second.GetComponent<Renderer>().material.color);
		Assert.Equal(Blue, first.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void LayerTogglesAddAndRemoveTheirPickableLayer()
	{
		var ui = Obj("UI").AddComponent<MultiLayerUI>();
		ui.Layer1(true);
		ui.Layer2(true);
		ui.Layer3(true);
		// Bit 0 stays set besides the toggled layers 8, 9 and 10. All three on gives 1 + 256 + 512
		// + 1024 = 1793, and turning Layer2 off removes 512, leaving 1281.
		Assert.Equal(1 | 1 << 8 | 1 << 9 | 1 << 10, (int)EasyTouch.Get3DPickableLayer());
		ui.Layer2(false);
		Assert.Equal(1 | 1 << 8 | 1 << 10, (int)EasyTouch.Get3DPickableLayer());
	}

	[Fact]
	public void ATouchOnNothingSpawnsAMarkerFiveUnitsAhead()
	{
		var touch = Obj("Touch").AddComponent<MutliFingersScreenTouch>();
		GameObject marker = Prefab("prefabs/Marker", Obj("Marker"));
		marker.AddComponent<FingerTouch>();
		touch.touchGameObject = marker;
		GameObject cube = Cube(0);

		// A touch that hits the cube spawns no marker. Once the cube is inactive, the
		// centre-screen touch hits nothing and the marker appears five units in front of the
		// camera at the origin.
		EasyTouch.RaiseTouchStart(1, Screen(cube));
		Assert.Null(GameObject.Find("Marker(Clone)"));
		cube.SetActive(false);
		EasyTouch.RaiseTouchStart(1, new Vector3(Host.ScreenWidth / 2, Host.ScreenHeight / 2, 0));
		Assert.Equal(new Vector3(0, 0, 5), GameObject.Find("Marker(Clone)").transform.position);
	}

	[Fact]
	public void LoadExampleLoadsThatScene()
	{
		Obj("Menu").AddComponent<LoadExamples>().LoadExample("MultiLayers");
		Host.Step();
		Assert.Equal("MultiLayers", Host.LoadedScene);
	}
}

public class CameraTests : GameTest
{
	[Fact]
	public void TheCameraStaysBehindItsTargetAsItMovesAndTurns()
	{
		GameObject target = Obj("Player");
		var follow = Obj("Camera").AddComponent<SmoothFollow>();
		follow.target = target.transform;
		Host.Step();
		// With the target at the origin, the camera settles 3.7 behind and 1.5 above it. After the
		// target moves to (2,0,2) and turns to face +x, "behind" means x = 2 - 3.7 = -1.7.
		Assert.Equal(new Vector3(0, 1.5f, -3.7f), follow.transform.position);

		target.transform.position = new Vector3(2, 0, 2);
		target.transform.eulerAngles = new Vector3(0, 90, 0);
		Host.Step();
		Assert.Equal(new Vector3(-1.7f, 1.5f, 2), follow.transform.position);
		Assert.Equal(90f, follow.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void AHouseBetweenMakesTheCharacterGlowAndTheCameraClose()
	{
		GameObject cam = Obj("Camera");
		var follow = cam.AddComponent<SmoothFollow>();
		follow.RotationY = 30;
		Material actual = new Material { name = "actual" }, glow = new Material { name = "glow" }, hair = new Material(), glowHair = new Material();
		CameraHitCheck Check(string name)
		{
			var check = Obj(name).AddComponent<CameraHitCheck>();
			check.MainCam = cam;
			check.Girl = Obj("Body").AddComponent<SkinnedMeshRenderer>();
			check.ActualMaterial = actual;
			check.glow = glow;
			check.ActualHair = hair;
			check.glowHair = glowHair;
			return check;
		}
		CameraHitCheck girl = Check("CameraHit"), boy = Check("CameraHitBoy");
		var house = Obj("House", tag: "House").AddComponent<BoxCollider>();
		Host.Step();
		// RotationY 30 shows up as the CameraHit object's local yaw after one frame.
		Assert.Equal(30f, girl.transform.localEulerAngles.y, 1);

		girl.gameObject.SendMessage("OnTriggerEnter", house);
		// A house between camera and character swaps the girl's single material for glow, which
		// reads back as an instance, and pulls the camera from 3.7 to 2. The boy's renderer gets
		// glow in slot 0 and glowHair in slot 2.
		Assert.Equal("glow (Instance)", girl.Girl.material.name);
		Assert.Equal(2f, follow.LerpDistance);
		boy.gameObject.SendMessage("OnTriggerEnter", house);
		Assert.Same(glow, boy.Girl.materials[0]);
		Assert.Same(glowHair, boy.Girl.materials[2]);

		girl.gameObject.SendMessage("OnTriggerExit", house);
		boy.gameObject.SendMessage("OnTriggerExit", house);
		// On exit, the girl returns to the actual material, the boy holds hair in slot 3, and
		// LerpDistance is back at 3.7.
		Assert.Equal("actual (Instance)", girl.Girl.material.name);
		Assert.Same(hair, boy.Girl.materials[3]);
		Assert.Equal(3.7f, follow.LerpDistance);
	}
}

public class SmallBehaviourTests : GameTest
{
	[Fact]
	public void CharacterIKBlendsTheHandWeightInAndOut()
	{
		GameObject player = Obj("Player");
		var ik = player.AddComponent<CharacterIK>();
		Animator animator = player.GetComponent<Animator>();
		ik.Hand_Target_R = Obj("Bell", x: 1, y: 2).transform;
		ik.isActiveIK = true;
		Host.Run(1f);
		// The IK weight ramps up to 0.6 and holds there. After isActiveIK is cleared, it falls by
		// 0.38 in 0.4 s, a rate of 0.95 per second.
		Assert.Equal(0.6f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand), 2);
		Assert.Equal(new Vector3(1, 2, 0), animator.GetIKPosition(AvatarIKGoal.RightHand));

		ik.isActiveIK = false;
		Host.Run(0.4f);
		Assert.Equal(0.6f - 0.38f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand), 2);
	}

	[Fact]
	public void HandPositionPinsTheRightHandToItsTarget()
	{
		GameObject player = Obj("Player");
		Animator animator = player.AddComponent<Animator>();
		var hand = player.AddComponent<HandPosition>();
		hand.target = Obj("Cup", x: 0.5f, y: 1).transform;
		Host.Step();
		// HandPosition leaves the weight at 0 while inactive. Once isActive is set, it uses weight
		// 1 and pins the hand to the target.
		Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
		hand.isActive = true;
		Host.Step();
		Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
		Assert.Equal(new Vector3(0.5f, 1, 0), animator.GetIKPosition(AvatarIKGoal.RightHand));
	}

	[Fact]
	public void AnimatorStatesAndStateCallbacksSetTheirParameters()
	{
		GameObject player = Obj("Player");
		Animator animator = player.AddComponent<Animator>();
		AnimatorParameters.ToWalking(player);
		AnimatorParameters.ToRunning(player);
		Assert.True(animator.GetBool("Run") && !animator.GetBool("Walk") && !animator.GetBool("Idle"));
		AnimatorParameters.ToIdle(player);
		Assert.True(animator.GetBool("Idle") && !animator.GetBool("Run"));

		// The state callbacks are called directly with a default state info and layer 0. Each one
		// sets its own flag on the animator.
		new pickPlant().OnStateExit(animator, new AnimatorStateInfo(), 0);
		new pickpet().OnStateExit(animator, new AnimatorStateInfo(), 0);
		new dropPlant().OnStateEnter(animator, new AnimatorStateInfo(), 0);
		Assert.True(animator.GetBool("pickplantstill") && animator.GetBool("petstill") && animator.GetBool("normal"));
	}

	[Fact]
	public void SeatedPupilsPickASeatPoseAndTheirBooksByChance()
	{
		// Twenty pupils sample the random choices. Each must pick a pose from 1 to 4 and show its
		// books exactly when BooksInHand is true.
		for (int i = 0; i < 20; i++)
		{
			GameObject pupil = Obj("Pupil");
			Animator animator = pupil.AddComponent<Animator>();
			pupil.AddComponent<SetPos>();
			var books = pupil.AddComponent<BooksPos>();
			books.Books = Obj("Books");
			books.Bag = Obj("Bag");
			Host.Step();
			Assert.InRange(animator.GetInteger("sitPos"), 1, 4);
			Assert.Equal(animator.GetBool("BooksInHand"), books.Books.activeInHierarchy);
		}
	}

	[Fact]
	public void TextureScrollsLeft()
	{
		GameObject screen = Obj("Screen");
		var renderer = screen.AddComponent<MeshRenderer>();
		renderer.material = new Material();
		screen.AddComponent<TextureAnimation>();
		Host.Run(1f);
		// One second of scrolling at 0.22 per second leaves the x offset at 1 - 0.22 = 0.78.
		Assert.Equal(1f - 0.22f, renderer.material.mainTextureOffset.x, 3);
	}

	[Fact]
	public void PresenterWalksToTheBoardAndBack()
	{
		GameObject presenter = Obj("Presenter", x: 34);
		presenter.transform.eulerAngles = new Vector3(0, 180, 0);
		presenter.AddComponent<Presentation>();
		// Starting at x 34 facing 180, the presenter is near x 35.5 facing 0 after about two
		// seconds. By 24 s it has walked to x 20 and faces 270.
		Host.Run(2.05f);
		Assert.InRange(presenter.transform.position.x, 35.4f, 35.6f);
		Assert.Equal(0f, presenter.transform.eulerAngles.y, 1);
		Host.Run(22f);
		Assert.InRange(presenter.transform.position.x, 19.9f, 20f);
		Assert.Equal(270f, presenter.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void OffsetOnNormalSitsAboveTheSurfaceBelow()
	{
		GameObject floor = Obj("Floor");
		floor.AddComponent<BoxCollider>();
		floor.transform.localScale = new Vector3(10, 1, 10);
		GameObject mark = Obj("Mark", y: 5);
		mark.AddComponent<OffsetOnNormal>();
		// The mark is placed as soon as the component is added, before any frame runs. It lands 1
		// unit above the floor's top face at 0.5, giving y = 1.5.
		Assert.Equal(new Vector3(0, 1.5f, 0), mark.transform.position);
	}

	[Fact]
	public void EffectsRemoveThemselves()
	{
		GameObject smoke = Obj("Smoke");
		smoke.AddComponent<destroyAfter>().secondsToDestroy = 2;
		GameObject pickup = Obj("Sparkle");
		pickup.AddComponent<OnCollisionEffectDestroy>();
		var npc = Obj("Npc", tag: "NPC").AddComponent<SphereCollider>();
		var player = Obj("Player", tag: "Player").AddComponent<SphereCollider>();

		pickup.SendMessage("OnTriggerEnter", npc);
		Host.Run(1.9f);
		// An NPC touching the sparkle leaves it in place, and the smoke outlasts 1.9 s. By 2.1 s
		// the smoke's two seconds are up and the player's touch has removed the sparkle.
		Assert.True(smoke && pickup);
		pickup.SendMessage("OnTriggerEnter", player);
		Host.Run(0.2f);
		Assert.False(smoke || pickup);
	}

	[Fact]
	public void GetSpriteFindsTheExactName()
	{
		var refs = Obj("References").AddComponent<ReferenceScript>();
		refs.sprites = new[] { new Sprite { name = "Cup" }, new Sprite { name = "cupboard" } };
		// Lookup uses the exact, case-sensitive name, so "cup" matches neither "Cup" nor
		// "cupboard" and the result is null.
		Assert.Same(refs.sprites[1], refs.GetSprite("cupboard"));
		Assert.Null(refs.GetSprite("cup"));
	}
}
