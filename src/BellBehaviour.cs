/*
 * Handles a one-time bell ring that, when a hall monitor exists, moves the level on: it gives XP,
 * lights the meeting room glow, advances the objective and sends the monitor running on a new
 * path.
 */
using UnityEngine;

public class BellBehaviour : MonoBehaviour
{ 
	public bool isBellRinged;

	void Start()
	{
		isBellRinged=false;

	}

	public void RingBell()
	{
		// isBellRinged blocks repeat rings, and MeetingRoomTrigger reads it before it will start
		// its timer.
		if(!isBellRinged)
		{
			isBellRinged=true;

			if(FindObjectOfType<HallMonitorBehaviour>())
			{
				SingeltonBase<SoundManager>.Instance.playOtherSound(14);

				if(transform.FindChild("glow"))
				{
					transform.FindChild("glow").gameObject.SetActive(false);
				}
				FindObjectOfType<XpSystem>().UpdateXpBar(5);
				FindObjectOfType<MeetingRoomTrigger>().glow.SetActive(true);
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
				FindObjectOfType<DetectionTrigger>().gameObject.SetActive(false);
				FindObjectOfType<HallMonitorBehaviour>().ChangePathArray("BellRingedPath");

					FindObjectOfType<HallMonitorBehaviour>().SetRun();
				
				SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Stand outside Meeting Room for 10 seconds",4f);
				FindObjectOfType<TalkingBehaviour>().HelpIndex=1;
			}
		}
	}
}
