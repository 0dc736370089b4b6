/*
 * Runs a timed PIN-entry minigame. After an instruction prompt, four four-digit codes appear one
 * every nextMoveDelay seconds, and the player must press the button that matches each code's
 * second digit. showPinCode sequences the rounds, and ShowPasscodeDialouge picks each round's
 * target through SetCurrentMove. The Number handlers score a press through CheckMove, and Update
 * locks the buttons when a round times out. After the last round, CheckLevelCompletion rewards
 * four correct presses and starts SetLevelFail otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ATMBehaviour : MonoBehaviour
{
    public Numbers TargetMove;
    public Numbers PlayerMove;
    public Text[] NumberText;
    /// <summary>
    /// CorrectMove counts correct presses over the four rounds; the initializer of 5 applies to
    /// TotalMoves only.
    /// </summary>
    public int CorrectMove,TotalMoves = 5;

    int currentMove;
    /// <summary>
    /// Set at evaluation so that Update stops running the round timeout.
    /// </summary>
    bool isPassEntererd;

    int move;
    float currentTime;
    public float nextMoveDelay = 5f;
    /// <summary>
    /// Digit shown inside the current code; it is always set together with TargetMove, so the shown
    /// digit and the expected button stay paired.
    /// </summary>
    int RandomReturnValue;
    public enum Numbers { Number1 = 0, Number2 = 1, Number3 = 2, Number4 = 3}

    /// <summary>
    /// Stays false during the instruction prompt so that no timeout runs before the first code
    /// appears.
    /// </summary>
    bool shouldStartCounting;
    
    private void Start()
    {
        RandomReturnValue = 0;
        shouldStartCounting = false;
        StartCoroutine(showPinCode(0.5f));
    }

    void Update()
    {
        // currentTime is shared with ShowPasscodeDialouge and CheckMove, which both reset it to 0.
        if (!isPassEntererd && shouldStartCounting)
        {
            if (currentTime <= nextMoveDelay)
            {
                currentTime += Time.deltaTime;
                // A round with no press ends after nextMoveDelay seconds: the buttons are locked,
                // so the round scores no point.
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
    /// Maps the random index to the expected button and its digit: 0 gives Number1 and 1, 1 gives
    /// Number2 and 5, 2 gives Number3 and 7, 3 gives Number4 and 8. Any other value leaves both
    /// fields unchanged.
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
        // Locking before scoring means only one answer per round is taken; ShowPasscodeDialouge
        // re-enables input for the next code.
        Disable_Interactivity();
        CheckMove();
    }

    public void Number2()
    {
        PlayerMove = Numbers.Number2;
        Disable_Interactivity();
        CheckMove();
    }

    public void Number3()
    {
        PlayerMove = Numbers.Number3;
        Disable_Interactivity();
        CheckMove();
    }

    public void Number4()
    {
        PlayerMove = Numbers.Number4;
        Disable_Interactivity();
        CheckMove();
    }

    /// <summary>
    /// Both outcomes reset the round timer and count the round. Only a match raises CorrectMove,
    /// and it spawns the Perfect effect instead of Fail.
    /// </summary>
    public void CheckMove()
    {
        if (PlayerMove == TargetMove)
        {
            Debug.Log("Correct Move");
            CorrectMove++;
            currentTime = 0;
            Instantiate(Resources.Load("Effects/Perfect"));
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
        // Needs a CanvasGroup on the first child; the panel stays visible but ignores input.
        transform.GetChild(0).GetComponent<CanvasGroup>().interactable = false;
    }

    void Enable_Interactivity()
    {
        transform.GetChild(0).GetComponent<CanvasGroup>().interactable = true;
    }

    /// <summary>
    /// With the default delay of 5, the panel appears at 6.5 s, codes show at 6.5, 11.5, 16.5 and
    /// 21.5 s, and the result is decided at 27.5 s.
    /// </summary>
    IEnumerator showPinCode(float wait)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(wait);
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Press every 2nd integer from upcoming 4 digit numbers", 5f);
        yield return new WaitForSeconds(6f);
        transform.GetChild(0).gameObject.SetActive(true);
        shouldStartCounting = true;
        // A code is prefix + digit + suffix. If the random index is 1, the digit is 5, so this
        // code reads "7511" and Number2 is expected.
        ShowPasscodeDialouge("7","11");
        yield return new WaitForSeconds(nextMoveDelay);
        ShowPasscodeDialouge("1", "75");
        yield return new WaitForSeconds(nextMoveDelay);
        ShowPasscodeDialouge("8", "87");
        yield return new WaitForSeconds(nextMoveDelay);
        ShowPasscodeDialouge("5", "55");
        yield return new WaitForSeconds(nextMoveDelay);
        StartCoroutine(CheckLevelCompletion());
    }

    /// <summary>
    /// Hides the panel, shows the failure message for 3 seconds, then reports the task as failed to
    /// the QuestSystem.
    /// </summary>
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
        move = Random.Range(0, 4);
        SetCurrentMove(move);
        string toShow = pre + RandomReturnValue + post;
        // The prompt lasts one round, and resetting currentTime keeps the Update timeout in step
        // with the coroutine's wait.
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, toShow, nextMoveDelay);
        currentTime = 0;
        Enable_Interactivity();
    }

    IEnumerator CheckLevelCompletion()
    {
        isPassEntererd = true;
        yield return new WaitForSeconds(1);
        // Only four rounds are played, so a threshold of 4 means every code must be answered
        // correctly.
        if (CorrectMove >= 4)
        {
            // The vending and cafeteria checks are independent, and both can apply; 5 XP is
            // granted on any success.
            if (FindObjectOfType<VendingMachine>())
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
            if(FindObjectOfType<CafeteriaLevel>())
            {
                transform.GetChild(0).gameObject.SetActive(false);
                FindObjectOfType<CafeteriaLevel>().isMoneyDrawnFromATM = true;
                SingletonForScripts<TutorialManager>.Instance.ShowHud();
                FindObjectOfType<TalkingBehaviour>().HelpIndex = 2;
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Now go to Caferia and buy some Chips", 4f);
                SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
            }
            FindObjectOfType<XpSystem>().UpdateXpBar(5);
        }
        else
        {
            // In the cafeteria scene the ATM canvas is hidden before the failure sequence starts.
            if (FindObjectOfType<CafeteriaLevel>())
                FindObjectOfType<CafeteriaLevel>().ATMCanvas.SetActive(false);
            StartCoroutine(SetLevelFail(0.2f));
        }
    }

}
