/*
 * Runs a scripted talk with the admin once AdminCoversation starts the coroutine: it hides the
 * glow child, the use button, the HUD and its own box collider, then plays timed dialogue lines.
 * Afterwards it reveals the soap that Start hid, advances the objective, sets the TalkingBehaviour
 * help index to 2 and shows the HUD again.
 */
using UnityEngine;
using System.Collections;

public class TalkToAdmin : MonoBehaviour {
    public GameObject Soap;
    public GameObject Admin;

	// Use this for initialization
	void Start () {
        Soap.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AdminCoversation() {
        StartCoroutine(AdminTalk());
    }

    IEnumerator AdminTalk() {

        if (transform.FindChild("glow")) {
            transform.FindChild("glow").gameObject.SetActive(false);
        }

        GameObject player = GameObject.FindWithTag("Player");

        References.Instance.ShowHideButton(ButtonType.UseButton, false);
        TutorialManager.Instance.HideHud();
        // Disabling the collider keeps the conversation from being triggered again.
        GetComponent<BoxCollider>().enabled = false;

        ChatManager.Instance.ShowDialog(player, "Sir! I need extra swimming costume", PositionSet.left, 4);
        // Each wait matches the duration passed to the dialog it follows, so lines don't overlap:
        // 4, 5 and 4 seconds, 13 in all.
        yield return new WaitForSeconds(4f);
        ChatManager.Instance.ShowDialog(Admin, "Extra costume is not available, you can try other girls' costume", PositionSet.left, 5);
        yield return new WaitForSeconds(5f);
        TutorialManager.Instance.DialogBox(true, "Wearing other girls' costume will decrease your popularity among students. Why not cancel today's class! ", 4);
        yield return new WaitForSeconds(4f);
        TutorialManager.Instance.HideDialog();

        TutorialManager.Instance.DialogBox(true, "Find Soap in this room and mix it in the swimming pool", 4);
        Soap.SetActive(true);

        ObjectiveManager.Instance.NextObjective();
        FindObjectOfType<TalkingBehaviour>().HelpIndex = 2;
        TutorialManager.Instance.ShowHud();

    }
}
