/*
 * Runs the player's side of NPC conversations. Set_CurrentTalkType chooses greeting or help, then
 * Talk_To_NPC starts a coroutine. It shows the player's line from the ChatManager's Dialouges data
 * and, 3 seconds later, asks the target NPC from InteractionManager to reply with the matching
 * index. HelpIndex is set by other scripts according to level progress.
 */
using UnityEngine;
using System.Collections;

public class TalkingBehaviour : MonoBehaviour
{

    public TalkType _currenTalkType;
    void Start()
    {
    }

    void Update()
    {

    }

    public enum TalkType { Greet, Help };

    public int HelpIndex;

    /// <summary>
    /// Only the exact strings "help" and "greet" change the type; any other query leaves the
    /// previous type in place.
    /// </summary>
    public void Set_CurrentTalkType(string query)
    {
        if (query.Equals("help"))
            _currenTalkType = TalkType.Help;
        else if (query.Equals("greet"))
            _currenTalkType = TalkType.Greet;
    }

    public void Talk_To_NPC()
    {

        switch (_currenTalkType)
        {
            case TalkType.Greet:
                StartCoroutine(Greet_NPC_And_Reply(3));
                break;

            case TalkType.Help:
                StartCoroutine(Take_Help(3));
                break;
        }
    }

    IEnumerator Greet_NPC_And_Reply(float wait)
    {
        // The target is captured before the wait, so the NPC still replies if the player walks
        // away and ToTalk is cleared meanwhile.
        GameObject targetObj = null;
        if (GetComponent<InteractionManager>().ToTalk != null) {
            targetObj = GetComponent<InteractionManager>().ToTalk;
        }

        Dialouges.Data Greets = SingletonForScripts<ChatManager>.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;

        int rndm_Count = Greets.Greetings.Count;
        // The upper bound is exclusive, so indexes run from 0 to Count-1; an empty Greetings list
        // makes the indexing below throw. Passing the same index to Greet_Reply pairs the NPC's
        // answer with this greeting.
        int rndm_No = Random.Range(0, rndm_Count);

        string reply = Greets.Greetings[rndm_No].my_Dialouge;

        SingletonForScripts<ChatManager>.Instance.ShowDialog(gameObject, reply, PositionSet.right, 3);
         yield return new WaitForSeconds(wait);

         if (targetObj != null)
         {
            targetObj.GetComponent<AnimalBehaviour>().Greet_Reply(rndm_No);
         }
    }


    IEnumerator Take_Help(float wait)
    {
        GameObject targetObj = null;
        if (GetComponent<InteractionManager>().ToHelp != null)
        {
            targetObj = GetComponent<InteractionManager>().ToHelp;
        }

        Dialouges.Data Help = SingletonForScripts<ChatManager>.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;


        // The row is chosen by the selected level and the line by HelpIndex; both must be in range
        // for the dialogue data.
        string reply = Help.Help_Questions[Constants.selectedLevel].help_String[HelpIndex];

        SingletonForScripts<ChatManager>.Instance.ShowDialog(gameObject, reply, PositionSet.right, 3);
        yield return new WaitForSeconds(wait);

        if (targetObj != null)
        {
            targetObj.GetComponent<AnimalBehaviour>().Help_Reply(HelpIndex);
        }

    }


}
