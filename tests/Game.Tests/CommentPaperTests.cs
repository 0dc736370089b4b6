/*
 * Plays the comment-paper level. The player picks the paper, and entering the placement trigger
 * swaps the standing teacher for an inactive chasing copy driven by NPCFollow; placing the comment
 * at the Placehere spot then completes the level. One test walks the success path through the
 * player's laugh and the LevelComplete tag. The other leaves the player standing still until the
 * chasing teacher closes within 1.5 units and the level fails.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 4: pick the comment paper, avoid the swapped-in teacher, place the comment.
public class CommentPaperTests : GameTest
{
	readonly LevelScene level;
	readonly NPCFollow chaser;
	readonly GameObject paper, placement, oldTeacher, teacher, spot, comment;

	public CommentPaperTests()
	{
		level = new LevelScene(4);
		GameObject task = level.Task("Stick the comment on her back");
		paper = Obj("CommentPaper", task, "PickupItem", x: 2);
		paper.AddComponent<BoxCollider>();
		placement = Obj("CommentPlacement", task, z: 4);
		var trigger = placement.AddComponent<CommentPlacement>();
		oldTeacher = trigger.TeacherOld = Obj("Teacher", task, z: 30);
		teacher = trigger.TeacherNew = Obj("TeacherChasing", task, active: false, z: 30);
		teacher.AddComponent<NavMeshAgent>();
		teacher.AddComponent<Animator>();
		chaser = teacher.AddComponent<NPCFollow>();
		spot = Obj("Placehere", task, "UseItem", z: 5);
		spot.AddComponent<BoxCollider>();
		comment = spot.AddComponent<Placehere>().comment = Obj("Comment", spot, active: false);
	}

	/// <summary>
	/// Unlike Enter, this sends the message to the placement object, with the player's
	/// CharacterController as the other collider, because the placement trigger reacts to the
	/// player entering it.
	/// </summary>
	void EnterPlacement() => placement.SendMessage("OnTriggerEnter", level.Player.GetComponent<CharacterController>());

	void Enter(GameObject trigger) => level.Player.SendMessage("OnTriggerEnter", trigger.GetComponent<BoxCollider>());

	[Fact]
	public void PlacingTheCommentCompletesTheTask()
	{
		level.Play();
		Enter(paper);
		level.Menu.OnButtonPress("pickup");
		level.Hand.PickInHand();
		Assert.StartsWith("Place it on the back of the girl", level.Objectives.ObjectiveText.text);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);

		level.Player.transform.position = new Vector3(0, 0, 4);
		EnterPlacement();
		Assert.False(oldTeacher.activeInHierarchy);
		Assert.True(teacher.activeInHierarchy);
		// The chaser starts walking between 1.9 s and 2 s after the swap, heading for the player's
		// position to within 0.001 units.
		Host.Run(1.9f);
		Assert.False(chaser.startWalking);
		Host.Run(0.1f);
		Assert.True(chaser.startWalking);
		Assert.Equal(0f, Vector3.Distance(level.Player.transform.position, teacher.GetComponent<NavMeshAgent>().destination), 3);

		Enter(spot);
		level.Menu.OnButtonPress("use");
		Assert.True(comment.activeInHierarchy);
		Host.Run(1f);
		Assert.False(spot.activeInHierarchy);
		Assert.True(level.PlayerAnimator.GetBool("laughing"));
		Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "PLAYERLAUGHING");
		Assert.Contains("GamePlay:LevelComplete:5", Log.ToString());
		Host.Run(20f);
		Assert.NotNull(GameObject.FindWithTag("LevelComplete"));
		Assert.Null(GameObject.FindWithTag("LevelFail"));
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());
	}

	[Fact]
	public void TheTeacherComingWithinOneAndAHalfFails()
	{
		level.Play();
		level.Player.transform.position = new Vector3(0, 0, 4);
		EnterPlacement();
		Host.Run(2.5f);
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());

		// By 9.5 s in total the teacher is within 1.5 units of the player, which logs
		// LevelFailed:5 and sets the failure animation.
		Host.Run(7f);
		Assert.True(Vector3.Distance(teacher.transform.position, level.Player.transform.position) < 1.5f);
		Assert.Contains("GamePlay:LevelFailed:5", Log.ToString());
		Assert.True(level.PlayerAnimator.GetBool("failure"));
	}
}
