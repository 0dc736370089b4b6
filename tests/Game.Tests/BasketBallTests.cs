/*
 * Exercises level index 13, where using the court trigger puts the player on the court with a fill
 * meter, a throw button and a ball. Shoot plays the player and the physics: it lets the meter run,
 * stops it, then steps frames and delivers the ball's trigger contacts to any hoop check its small
 * overlap sphere touches. Five tries end the game, three scores complete the level and two fail
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

/// <summary>Basketball (level index 13): the court trigger, the meter, the throws and the hoop checks.</summary>
public class BasketBallTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject court, canvas, ballObj, checkOne, checkTwo;
	readonly BasketBall meter;
	readonly ThrowBall ball;
	readonly Button throwButton;

	public BasketBallTests()
	{
		level = new LevelScene(13);
		GameObject task = level.Task("Score 3 of 5");
		GameObject trigger = Obj("BasketBallTrigger", task, "UseItem");
		trigger.AddComponent<BoxCollider>();
		var basket = trigger.AddComponent<BasketBallTrigger>();
		court = basket.basketBallObj = Obj("BasketBall", task, active: false);
		Obj("PlayerPosition", court, x: 4, z: 6);
		ballObj = Obj("Ball", court, "Ball", y: 1, z: 7);
		ballObj.AddComponent<SphereCollider>();
		ballObj.AddComponent<Rigidbody>().isKinematic = true;
		ball = ballObj.AddComponent<ThrowBall>();
		ball.Direction = Obj("Direction", court).transform;
		canvas = basket.basketBallCanvas = Obj("BasketBallCanvas", level.Hud, active: false);
		canvas.AddComponent<CanvasGroup>();
		throwButton = basket.ThrowBtn = Obj("Throw", canvas).AddComponent<Button>();
		meter = Obj("Meter", canvas).AddComponent<BasketBall>();
		meter.MeterUi = Obj("Fill", canvas).AddComponent<Image>();
		meter.Shoots = Obj("Tries", canvas).AddComponent<Text>();
		meter.Score = Obj("Score", canvas).AddComponent<Text>();
		meter.ChangeSpeed = 0.5f;
		meter.defaultPosition = Obj("DefaultPosition", court, y: 1, z: 7).transform;
		meter.basketBall = ballObj;
		// The hoop's two checks, on the way down of a green-band throw.
		(checkOne = Obj("CheckOne", task, y: 3, z: 15.6f)).AddComponent<BasketBallCheckOne>();
		(checkTwo = Obj("CheckTwo", task, y: 2.6f, z: 16.1f)).AddComponent<BasketBallCheckTwo>();
		checkOne.AddComponent<SphereCollider>().radius = checkTwo.AddComponent<SphereCollider>().radius = 0.3f;
		level.Play();
		level.Player.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
	}

	string Dialog => level.Tutorial.Dialog.transform.GetChild(0).GetComponent<Text>().text;

	/// <summary>Lets the meter run, taps throw and, as the engine's physics, delivers the checks the ball flies through.</summary>
	void Shoot(float meterSeconds, params GameObject[] checks)
	{
		Host.Run(meterSeconds);
		meter.StopMeter();
		// Checks passed here reach the hoop before the ball moves, which lets a test force an
		// order such as two before one.
		Pass(checks);
		// The 205 steps cover the flight and the ball's return to its default spot, which is
		// asserted after the first shot.
		for (int frame = 0; frame < 205; frame++)
		{
			Host.Step();
			foreach (Collider check in Physics.OverlapSphere(ballObj.transform.position, 0.12f))
				if (check.gameObject == checkOne || check.gameObject == checkTwo) Pass(check.gameObject);
		}
	}

	void Pass(params GameObject[] checks)
	{
		foreach (GameObject check in checks) check.SendMessage("OnTriggerEnter", ballObj.GetComponent<Collider>());
	}

	[Fact]
	public void UsingTheCourtStartsTheMeterAndThreeOfFiveCompleteTheTask()
	{
		Assert.Equal(0f, level.Hud.GetComponent<CanvasGroup>().alpha);
		Assert.True(canvas.activeInHierarchy && court.activeInHierarchy);
		Assert.Equal(new Vector3(4, 0, 6), level.Player.transform.position);
		Assert.Equal("Score 3 out of 5 tries to beat your friends' score", Dialog);
		// The intro line gives way to the green-area hint by 4.1 seconds, and the throw button
		// turns on between 4.1 and 8.1 seconds.
		Host.Run(4.1f);
		Assert.Equal("Tap the Ball button when the bar is in the green area", Dialog);
		Assert.False(throwButton.interactable);
		Host.Run(4f);
		Assert.True(throwButton.interactable);
		Host.Run(1f);
		// With ChangeSpeed 0.5, the meter reads about 0.5 at 9.1 seconds and drops under 0.1 by
		// 10.2.
		Assert.Equal(0.5f, meter.Meter, 1);
		Assert.Equal(meter.Meter, meter.MeterUi.fillAmount);
		Host.Run(1.1f);
		Assert.InRange(meter.Meter, 0f, 0.1f);

		Shoot(1.4f);
		// A 1.4-second run lands in the green band, giving force 7.5, a Perfect effect and one
		// point.
		Assert.Equal(7.5f, ball.Force);
		Assert.Equal("Tries : 1/5", meter.Shoots.text);
		Assert.Equal("Score : 1/5", meter.Score.text);
		Assert.NotNull(GameObject.Find("Perfect(Clone)"));
		Assert.Equal(new Vector3(0, 1, 7), ballObj.transform.position);
		Assert.True(ballObj.GetComponent<Rigidbody>().isKinematic);

		Shoot(1.5f);
		Shoot(1f);
		Shoot(1f);
		// The shots of 1.4, 1.5 and 1.5 seconds score and the two of 1 second do not, giving 3 of
		// 5. The XP comes at once, but the completion is logged only about two seconds later.
		Shoot(1.5f);
		Assert.Equal("Score : 3/5", meter.Score.text);
		Assert.False(canvas.activeInHierarchy);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
		Host.Run(2.1f);
		Assert.Contains("GamePlay:LevelComplete:14", Log.ToString());
	}

	[Fact]
	public void AWeakThrowAMissOrTheWrongOrderCountNothingAndTwoOfFiveFail()
	{
		// Nine seconds of meter gives a weak throw of force 5 and a Fail effect.
		Shoot(9f);
		Assert.Equal(5f, ball.Force, 1);
		Assert.NotNull(GameObject.Find("Fail(Clone)"));
		// Feeds checkTwo before checkOne, and the score stays at 0.
		Shoot(1f, checkTwo, checkOne);
		Assert.Equal("Score : 0/5", meter.Score.text);
		Shoot(1.5f);
		Shoot(1.5f);
		Shoot(1f);
		Assert.Equal("Score : 2/5", meter.Score.text);
		// Two of five fails the level: the canvas and throw button go away and no XP is given,
		// against the five XP a pass earns.
		Assert.False(canvas.activeInHierarchy);
		Assert.False(throwButton.gameObject.activeInHierarchy);
		Assert.Contains("GamePlay:LevelFailed:14", Log.ToString());
		Assert.Equal(0, UserPrefs.CurrentXpPoints);
	}
}
