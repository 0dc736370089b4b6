/*
 * Shows a comment object and, one second later, hides this object, makes the player laugh with a
 * sound and completes the quest task.
 */
using UnityEngine;

public class Placehere : MonoBehaviour
{
    public GameObject comment;

    public void ShowComment()
    {
        comment.SetActive(true);
        Invoke("CommentAppeared", 1f);
    }

    void CommentAppeared()
    {
        gameObject.SetActive(false);
        SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("laughing");
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.PLAYERLAUGHING);
        FindObjectOfType<QuestSystem>().TaskComplete();
    }
}
