/*
 * Runs a timed PIN-entry minigame for the vending machine: four codes appear one every
 * nextMoveDelay seconds, and the player presses the button matching each code's second digit.
 * showPinCode sequences the rounds, ShowPasscodeDialouge picks each target through SetCurrentMove,
 * the button handlers score through CheckMove and play a click sound, and Update locks input when
 * a round times out. CheckLevelCompletion then hides the VendingMachine HUD and either opens the
 * machine, after four correct answers, or starts SetLevelFail.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ATMMachine : MonoBehaviour
{
    public Numbers TargetMove;
    public Numbers PlayerMove;
    public Text[] NumberText;
    /// <summary>
    /// The initializer of 4 applies to TotalMoves only; CorrectMove counts matches.
    /// </summary>
    public int CorrectMove,TotalMoves = 4;

    int currentMove;
    bool isPassEntererd;

    int move;
    float currentTime;
    public float nextMoveDelay = 5f;
    /// <summary>
    /// Always assigned together with TargetMove, so the displayed digit and the expected button
    /// correspond.
    /// </summary>
    int RandomReturnValue;
    public enum Numbers { Number1 = 0, Number2 = 1, Number3 = 2, Number4 = 3}

    bool shouldStartCounting;
    
    private void Start()
    {
        RandomReturnValue = 0;
        shouldStartCounting = false;
        StartCoroutine(showPinCode(0.5f));
    }

    void Update()
    {
        // isPassEntererd stops the timeout once evaluation starts, and shouldStartCounting keeps
        // it off until the first code is shown.
        if (!isPassEntererd && shouldStartCounting)
        {
            if (currentTime <= nextMoveDelay)
            {
                currentTime += Time.deltaTime;
                // An unanswered round expires here and locks the buttons, so it scores nothing.
                if (currentTime >= nextMoveDelay)
                {
                    Debug.Log("Value Skipped");
                    currentTime = 0;
                    currentMove++;
                    Disable_Interactivity();
                }
            }
        }
    }

    /// <summary>
    /// Index to answer: 0 gives Number1 and digit 1, 1 gives Number2 and 5, 2 gives Number3 and 7,
    /// 3 gives Number4 and 8.
    /// </summary>
    void SetCurrentMove(int value)
    {
        if (value == 0)
        {
            TargetMove = Numbers.Number1;
            RandomReturnValue = 1;
        }
        if (value == 1)
        {
            TargetMove = Numbers.Number2;
            RandomReturnValue = 5;
        }
        if (value == 2)
        {
            TargetMove = Numbers.Number3;
            RandomReturnValue = 7;
        }
        if (value == 3)
        {
            TargetMove = Numbers.Number4;
            RandomReturnValue = 8;
        }
    }

    public void Number1()
    {
        PlayerMove = Numbers.Number1;
        Disable_Interactivity();
        // The panel is locked before scoring, so one answer is accepted per round.
        CheckMove();
        // The sound plays after scoring, for right and wrong presses alike.
        SingeltonBase<SoundManager>.Instance.playOtherSound(0);
        
    }

    public void Number2()
    {
        PlayerMove = Numbers.Number2;
        Disable_Interactivity();
        CheckMove();
        SingeltonBase<SoundManager>.Instance.playOtherSound(0);
    }

    public void Number3()
    {
        PlayerMove = Numbers.Number3;
        Disable_Interactivity();
        CheckMove();
        SingeltonBase<SoundManager>.Instance.playOtherSound(0);
    }

    public void Number4()
    {
        PlayerMove = Numbers.Number4;
        Disable_Interactivity();
        CheckMove();
        SingeltonBase<SoundManager>.Instance.playOtherSound(0);
    }

    /// <summary>
    /// Both branches reset the timer and advance the round; only a match adds to CorrectMove.
    /// </summary>
    public void CheckMove()
    {
        if (PlayerMove == TargetMove)
        {
            Debug.Log("Correct Move");
            Instantiate(Resources.Load("Effects/Perfect"));
            CorrectMove++;
            currentTime = 0;
            currentMove++;
        }
        else
        {
            Debug.Log("Wrong Move");
            Instantiate(Resources.Load("Effects/Fail"));
            currentTime = 0;
            currentMove++;
        }
    }

    void Disable_Interactivity()
    {
        // Needs a CanvasGroup on the first child of this object.
        transform.GetChild(0).GetComponent<CanvasGroup>().interactable = false;
    }

    void Enable_Interactivity()
    {
        transform.GetChild(0).GetComponent<CanvasGroup>().interactable = true;
    }

    IEnumerator showPinCode(float wait)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(wait);
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Press every 2nd integer from upcoming 4 digit numbers", 5f);
        yield return new WaitForSeconds(6f);
        transform.GetChild(0).gameObject.SetActive(true);
        shouldStartCounting = true;
        // With random index 2 the digit is 7, so the code reads "7711" and Number3 is the expected
        // press.
        ShowPasscodeDialouge("7","11");
        yield return new WaitForSeconds(nextMoveDelay);
        ShowPasscodeDialouge("1", "75");
        yield return new WaitForSeconds(nextMoveDelay);
        ShowPasscodeDialouge("8", "87");
        yield return new WaitForSeconds(nextMoveDelay);
        ShowPasscodeDialouge("5", "55");
        yield return new WaitForSeconds(nextMoveDelay);
        // Evaluation starts one full round after the fourth code appears.
        StartCoroutine(CheckLevelCompletion());
        
    }

    IEnumerator SetLevelFail(float wait)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(wait);
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "You have entered an incorrect password", 3f);
        yield return new WaitForSeconds(3f);
        FindObjectOfType<QuestSystem>().TaskFail();
    }

    void ShowPasscodeDialouge(string pre, string post)
    {
        // Random.Range with int bounds excludes 4, so SetCurrentMove always receives 0 to 3.
        move = Random.Range(0, 4);
        SetCurrentMove(move);
        string toShow = pre + RandomReturnValue + post;
        // The prompt shows for one round, and resetting currentTime restarts the Update timeout in
        // step with the coroutine.
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, toShow, nextMoveDelay);
        currentTime = 0;
        Enable_Interactivity();
    }

    IEnumerator CheckLevelCompletion()
    {
        isPassEntererd = true;
        yield return new WaitForSeconds(1);
        // HideHud is called on the lookup result with no null check, so a VendingMachine must
        // exist in the scene on both outcomes.
        FindObjectOfType<VendingMachine>().HideHud();
        // Four rounds are played, so all four answers must be correct.
        if (CorrectMove >= 4)
        {
            if(FindObjectOfType<VendingMachine>())
            {
                FindObjectOfType<VendingMachine>().VendingMachineOpened();
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            StartCoroutine(SetLevelFail(0.2f));
        }
    }

}
