/*
 * Sets up the level-1 chemistry task. Using the lab trigger swaps the fake jars for an experiment
 * holding three jars, viewed through a side camera. Tests click a jar by projecting its position
 * to screen pixels, and clicking a picked jar onto another mixes the two. H2 onto O2 makes water,
 * and that water onto SO3 makes sulphuric acid and completes the level. A wrong pair instead
 * spawns a confusion effect and fails the level. The constructor already plays through the hint
 * delay, so each test starts with the experiment active.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>Mix the chemicals: LabExperiment clicks through the experiment camera, JarMix pairs.</summary>
public class MixChemicalsTests : GameTest
{
	readonly LevelScene level;
	readonly Camera cam;
	readonly GameObject h2, so3, o2;

	public MixChemicalsTests()
	{
		level = new LevelScene(1);
		GameObject lab = level.Task("Mix the chemicals");
		GameObject trigger = Obj("LabTrigger", lab, "UseItem");
		var labTrigger = trigger.AddComponent<LabExperimentTrigger>();
		labTrigger.FakeJars = Obj("FakeJars", lab);
		GameObject experiment = labTrigger.ExperimentObj = Obj("Experiment", lab, active: false);
		// The camera sits at x = -10 facing +x (yaw 90). The jars, spaced along z at 0, 1.5 and 3,
		// therefore appear side by side on screen.
		cam = Obj("ExperimentCam", experiment, x: -10, y: 1, z: 1.5f).AddComponent<Camera>();
		cam.transform.eulerAngles = new Vector3(0, 90, 0);
		experiment.AddComponent<LabExperiment>().ExperimentCam = cam;
		h2 = Jar("H2Jar", "H2", experiment, 0f);
		so3 = Jar("SO3Jar", "SO3", experiment, 1.5f);
		o2 = Jar("O2Jar", "O2", experiment, 3f);
		level.Play();

		// Using the lab trigger swaps the fake jars for the experiment after its two hints.
		level.Player.SendMessage("OnTriggerEnter", trigger.AddComponent<BoxCollider>());
		level.Menu.OnButtonPress("use");
		// The experiment is still hidden at 6.9 s and shown by 7.1 s, which pins the swap to about
		// seven seconds after Use.
		Host.Run(6.9f);
		Assert.False(experiment.activeInHierarchy);
		Host.Run(0.2f);
		Assert.True(experiment.activeInHierarchy);
		Assert.False(labTrigger.FakeJars.activeInHierarchy);
		Assert.False(trigger.GetComponent<BoxCollider>().enabled);
		Assert.Equal(0f, level.Hud.GetComponent<CanvasGroup>().alpha);
	}

	/// <summary>A jar tagged "Jar" holding one child per formula (each with its bubbles and liquid), its own shown.</summary>
	static GameObject Jar(string name, string chemical, GameObject lab, float z)
	{
		GameObject jar = Obj(name, lab, "Jar", y: 1, z: z);
		jar.AddComponent<BoxCollider>();
		jar.AddComponent<Animator>().enabled = false;
		jar.AddComponent<JarMix>().chemicalName = chemical;
		foreach (string formula in new[] { "H2", "O2", "SO3", "H2O", "H2SO4" })
		{
			// Every jar gets all five formula children so that a mix can switch which one is
			// shown; Shown later finds them by name.
			GameObject content = Obj(formula, jar, active: formula == chemical);
			Obj("BubblesUnderwater", content, active: false);
			Obj("FlaskLiquid", content, active: false);
		}
		return jar;
	}

	/// <summary>A tap over the jar: the button down for two frames, then up for one.</summary>
	void Click(GameObject jar)
	{
		Vector3 v = cam.WorldToViewportPoint(jar.transform.position);
		// Viewport coordinates run from 0 to 1 and are scaled to pixels. For example, a jar at the
		// viewport centre becomes (ScreenWidth/2, ScreenHeight/2).
		Host.SetMouse(new Vector3(v.x * Host.ScreenWidth, v.y * Host.ScreenHeight, 0), true);
		Host.Step();
		Host.Step();
		Host.SetMouse(Vector3.zero, false);
		Host.Step();
	}

	static bool Shown(GameObject jar, string formula) => jar.transform.FindChild(formula).gameObject.activeInHierarchy;

	[Fact]
	public void H2OntoO2MakesWaterThenSO3OntoItMakesSulphuricAcid()
	{
		Click(h2);
		// One extra frame after the click lets the picked jar begin to rise, so its height is
		// between 1.1 and 2 at this check.
		Host.Step();
		Assert.True(h2.GetComponent<JarMix>().Picked);
		Assert.InRange(h2.transform.position.y, 1.1f, 2f); // easing up to 5.3
		Click(o2);
		Assert.True(h2.GetComponent<JarMix>().mix && h2.GetComponent<JarMix>().finalPosition.z == 3f);

		Host.Run(6f);
		Assert.True(Shown(o2, "H2O") && !Shown(o2, "O2"));
		Assert.Equal("H2O", o2.GetComponent<JarMix>().chemicalName);
		Assert.True(h2.GetComponent<Animator>().enabled);
		Assert.NotNull(GameObject.Find("H2Jar"));
		// The H2 jar still exists right after the mix and is gone within two more seconds.
		Host.Run(2f);
		Assert.Null(GameObject.Find("H2Jar"));

		// The O2 jar now holds water and is dropped onto SO3, so the product appears in the SO3
		// jar.
		Click(o2);
		Click(so3);
		Host.Run(6f);
		Assert.True(Shown(so3, "H2SO4") && !Shown(so3, "SO3"));
		Assert.Equal("H2SO4", so3.GetComponent<JarMix>().chemicalName);
		UserPrefs.Load();
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.Equal("Your teacher will be coming down shortly. Run away!", level.Objectives.ObjectiveText.text);
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());
		Assert.Contains("GamePlay:LevelComplete:2", Log.ToString());
	}

	[Fact]
	public void AWrongPairShowsTheConfusionAndFailsTheTask()
	{
		Click(h2);
		Click(so3);

		// The wrong pair shows no effect at 6.5 s. By 7.5 s the effect is parented under the SO3
		// child at a fixed local offset. The failure and the removal of the H2 jar come only one
		// second later.
		Host.Run(6.5f);
		Assert.Null(GameObject.Find("ConfusionBombEffect(Clone)"));
		Host.Run(1f);
		Transform effect = GameObject.Find("ConfusionBombEffect(Clone)").transform;
		Assert.Same(so3.transform.FindChild("SO3"), effect.parent);
		Assert.Equal(new Vector3(0, -0.407f, 0), effect.localPosition);
		Assert.NotNull(GameObject.Find("H2Jar"));
		Assert.DoesNotContain("GamePlay:LevelFailed:2", Log.ToString());

		Host.Run(1f);
		Assert.Contains("GamePlay:LevelFailed:2", Log.ToString());
		Assert.Null(GameObject.Find("H2Jar"));
	}
}
