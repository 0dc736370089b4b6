/*
 * Opens and closes the basketball minigame. ChangeBasketBallCamera shows the court and HUD and
 * moves the player to the court's PlayerPosition child. It then plays two four-second instructions
 * with the throw button disabled, and only then starts the meter. BasketBallEnded, guarded so it
 * runs once, hides the HUD and awards 5 XP, and after two seconds frees the player and completes
 * the quest task.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BasketBallTrigger : MonoBehaviour
{
    public GameObject basketBallObj, basketBallCanvas;
    public Button ThrowBtn;
    public bool hasBasketBallEnded;

    void Start()
    {
        hasBasketBallEnded = false;

    }

    public void BasketBallEnded()
    {
        // The flag makes repeated calls no-ops, so the XP award and OnEnd happen only once.
        if (!hasBasketBallEnded)
        {
            hasBasketBallEnded = true;
            HideBasketBallHud();

            Invoke("OnEnd", 2f);

            FindObjectOfType<XpSystem>().UpdateXpBar(5);
        }
    }

    void OnEnd()
    {
        GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
        FindObjectOfType<InteractionManager>().DestroyOnNewTask();
        FindObjectOfType<QuestSystem>().TaskComplete();

    }

    public void ChangeBasketBallCamera()
    {
        StartCoroutine(ChangeBasketBallCam());

    }

    IEnumerator ChangeBasketBallCam()
    {

        SingletonForScripts<TutorialManager>.Instance.HideHud();

        basketBallCanvas.SetActive(true);

        // Throw stays disabled during the eight seconds of dialog, so no shot starts before the
        // meter runs.
        ThrowBtn.interactable = false;
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);

        basketBallObj.SetActive(true);
        GameObject.FindWithTag("Player").transform.position = basketBallObj.transform.FindChild("PlayerPosition").position;
        GameObject.FindWithTag("Player").transform.rotation = basketBallObj.transform.FindChild("PlayerPosition").rotation;

        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Score 3 out of 5 tries to beat your friends' score", 4f);
        yield return new WaitForSeconds(4f);

        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Tap the Ball button when the bar is in the green area", 4f);
        yield return new WaitForSeconds(4f);

        ThrowBtn.interactable = true;
        FindObjectOfType<BasketBall>().StartMeter();

    }

    public void HideBasketBallHud()
    {

        basketBallCanvas.SetActive(false);
        ThrowBtn.gameObject.SetActive(false);
    }

}
