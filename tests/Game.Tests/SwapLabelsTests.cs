/*
 * Drives the swap-the-labels task from start to finish. A LevelScene at index 1 gets a task
 * holding a use trigger, a SwapNames component wired to two label objects, a camera spot, a
 * teacher target and an inactive teacher, and then Play starts it. The test enters the trigger and
 * presses use, then advances simulated time with Host.Run to check the order of effects. The
 * camera cut and label animators come first, then the teacher walks to her target, then camera
 * follow returns, and finally the confusion effect, the blast sound and the completion log appear.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>Swap the labels (level index 1): LabExperimentTrigger, SwapNames, the teacher's NPCFollow.</summary>
public class SwapLabelsTests : GameTest
{
	[Fact]
	public void SwappingTheLabelsBringsTheTeacherToTheConfusionAndCompletesTheTask()
	{
		var level = new LevelScene(1);
		GameObject task = level.Task("Swap the labels");
		GameObject trigger = Obj("LabTrigger", task, "UseItem");
		trigger.AddComponent<BoxCollider>();
		trigger.AddComponent<LabExperimentTrigger>();
		var swap = Obj("SwapNames", task).AddComponent<SwapNames>();
		swap.FirstJarName = Obj("Label1", task, x: 1, y: 1);
		swap.SecondJarName = Obj("Label2", task, x: 2, y: 1);
		// Both label animators start disabled, so the assertion after the swap shows that the swap
		// itself switched them on.
		swap.FirstJarName.AddComponent<Animator>().enabled = false;
		swap.SecondJarName.AddComponent<Animator>().enabled = false;
		swap.Camposition = Obj("Camposition", task, y: 2, z: -3);
		swap.TeacherTarget = Obj("TeacherTarget", task, z: 3);
		swap.Teacher = Obj("Teacher", task, active: false, z: 10);
		swap.Teacher.AddComponent<NavMeshAgent>();
		var teacherAnimator = swap.Teacher.AddComponent<Animator>();
		swap.Teacher.AddComponent<NPCFollow>();
		level.Play();

		level.Player.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		level.Menu.OnButtonPress("use");
		Assert.Equal(new Vector3(0, 2, -3), Camera.main.transform.position);
		Assert.False(Camera.main.GetComponent<SmoothFollow>().enabled);
		Assert.True(swap.FirstJarName.GetComponent<Animator>().enabled && swap.SecondJarName.GetComponent<Animator>().enabled);
		UserPrefs.Load();
		// XP is read back after UserPrefs.Load, so the 5 points are checked as saved and not only
		// held in memory.
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.Equal("Your teacher will be coming down shortly. Run away!", level.Objectives.ObjectiveText.text);
		Assert.True(swap.Teacher.activeInHierarchy && swap.Teacher.GetComponent<NPCFollow>().startWalking);

		Host.Run(2.1f);
		// The teacher starts at z 10 and the target is at z 3, so after 2.1 seconds she is
		// expected within 0.05 units of the target.
		Assert.InRange(Vector3.Distance(swap.TeacherTarget.transform.position, swap.Teacher.transform.position), 0f, 0.05f);
		Assert.True(teacherAnimator.GetBool("teaching"));
		Assert.False(swap.Teacher.GetComponent<NPCFollow>().startWalking);
		// The 0.8 and 0.2 second runs bracket the moment SmoothFollow comes back on: it is off at
		// 2.9 seconds after the swap and on at 3.1 seconds.
		Host.Run(0.8f);
		Assert.False(Camera.main.GetComponent<SmoothFollow>().enabled);
		Host.Run(0.2f);
		Assert.True(Camera.main.GetComponent<SmoothFollow>().enabled);
		Assert.Null(GameObject.Find("ConfusionBombEffect(Clone)"));
		Assert.DoesNotContain("GamePlay:LevelComplete:2", Log.ToString());

		// Within one more second the effect appears at the second label's position. Completion is
		// logged as 2 for level index 1.
		Host.Run(1f);
		Assert.Equal(swap.SecondJarName.transform.position, GameObject.Find("ConfusionBombEffect(Clone)").transform.position);
		Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "BLAST");
		Assert.Contains("GamePlay:LevelComplete:2", Log.ToString());
	}
}
