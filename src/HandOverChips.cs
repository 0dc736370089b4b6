/*
 * One-shot chip handover. FriendsChips starts hidden. The first HandoverChips call shows them,
 * notifies CafeteriaLevel, and shows a thank-you bubble on the parent for 3 seconds; later calls
 * do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandOverChips : MonoBehaviour {
    public bool isChipsHandover;
    public GameObject FriendsChips;
    void Start () {
        FriendsChips.SetActive(false);
    }
	
    public void HandoverChips()
    {
        if(isChipsHandover == false)
        {
            isChipsHandover = true;
            FriendsChips.SetActive(true);
            FindObjectOfType<CafeteriaLevel>().GiveFoodToFriend();
            SingletonForScripts<ChatManager>.Instance.ShowDialog(transform.parent.gameObject, "Thank you so much , you are the best !", PositionSet.right, 3);
        }
    }

	void Update () {
	
	}
}
