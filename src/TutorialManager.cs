/*
 * Toggles the tutorial hint objects, shows a timed dialog line, and hides or shows the menu bar
 * found by its tag. ShowOrHide maps each _tutorial value to its assigned GameObject. DialogBox
 * writes text into Dialog and uses Invoke to schedule HideDialog by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : SingletonForScripts<TutorialManager>
{
    public GameObject Level1Tutorial, Level2Tutorial, Joystick, UseButton, PickUp, Open, Swipe, TalkTut, Throw, Run,Dialog;

    public void ShowOrHide(_tutorial type, bool Value)
    {
        // A value with no case here changes nothing.
        switch (type)
        {
            case _tutorial.Joystick:
                Joystick.SetActive(Value);
                break;
            case _tutorial.UseButton:
                UseButton.SetActive(Value);
                break;
            case _tutorial.PickUp:
                PickUp.SetActive(Value);
                break;
            case _tutorial.Open:
                Open.SetActive(Value);
                break;
            case _tutorial.swipe:
                Swipe.SetActive(Value);
                break;
            case _tutorial.Level1:
                Level1Tutorial.SetActive(Value);
                break;
            case _tutorial.Level2:
                Level2Tutorial.SetActive(Value);
                break;
            case _tutorial.Talk:
                TalkTut.SetActive(Value);
                break;
            case _tutorial.Throw:
                Throw.SetActive(Value);
                break;
            case _tutorial.Run:
                Run.SetActive(Value);
                break;

        }
    }
    public void DialogBox(bool value,string text, float time  = 5)
    {
        // The text is found while the box is shown: an inactive box has no Text to find.
        Dialog.SetActive(true);
        Dialog.GetComponentInChildren<Text>().text = text;
        // The box then takes the requested state. HideDialog is scheduled after time seconds, 5 by
        // default, even when value is false, and earlier pending hides are not cancelled.
        Dialog.SetActive(value);
        Invoke("HideDialog", time);
    }
    public void HideDialog() {
        Dialog.SetActive(false);
    }

    public void HideHud() {
        // Looks up the object tagged MenuBar on every access. Setting alpha to 0 and interactable
        // to false hides the bar and stops its controls taking input, and ShowHud undoes both.
        GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().alpha=0f;
        GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().interactable=false;
    }
    public void ShowHud(){
        
         GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().alpha=1f;
        GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().interactable=true;
    }

}
