/*
 * Runs a dance minigame. Start moves the player to the PlayerDancePosition child and shows the
 * first target, flip. Each round lasts up to nextMoveDealy seconds: Update treats a timeout as a
 * miss, and the Jump, Flip and Spin handlers play an animation and score through CheckMove. Both
 * paths advance currentMove and pick a new random target until TotalMoves rounds are done. After
 * that, the next press decides the outcome.
 */
using UnityEngine;

public class DanceMoves : MonoBehaviour
{
    public enum Dance { spin = 0, jump = 1, flip = 2}
    public GameObject DanceTarget;
    public Dance TargetMove;
    public Dance PlayerMove;
    /// <summary>
    /// Success later requires CorretMove to reach TotalMoves, so every round must be correct.
    /// </summary>
    public int CorretMove;

    int currentMove;

    bool danceFinish;

    int move;
    float currentTime;
    public float nextMoveDealy = 5f;
    public int TotalMoves = 5;

    GameObject player;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        // FindChild needs a child named exactly PlayerDancePosition, and the Player-tagged object
        // must exist.
        player.transform.position = transform.FindChild("PlayerDancePosition").position;
        player.transform.rotation = transform.FindChild("PlayerDancePosition").rotation;
        SetCurrentMove(0);
    }
    void Update()
    {
        if (!danceFinish)
        {
            if (currentTime <= nextMoveDealy)
            {
                currentTime += Time.deltaTime;
                if (currentTime >= nextMoveDealy)
                {
                    Debug.Log("Faild");
                    currentTime = 0;
                    currentMove++;
                    move = Random.Range(0, 3);
                    SetCurrentMove(move);
                    // A timeout counts as a played round, so TotalMoves timeouts alone also finish
                    // the dance.
                    if (currentMove >= TotalMoves)
                    {
                        danceFinish = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The index is not the enum value: 0 gives flip, whose enum value is 2, and 2 gives spin,
    /// whose enum value is 0.
    /// </summary>
    void SetCurrentMove(int value)
    {
        if (value == 0)
        {
            TargetMove = Dance.flip;
        }
        if (value == 1)
        {
            TargetMove = Dance.jump;
        }
        if (value == 2)
        {
            TargetMove = Dance.spin;
        }
        Debug.Log("Move : " + TargetMove.ToString());
        // The new target is announced for 8 seconds.
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, TargetMove.ToString(), 8f);
    }

    public void Jump()
    {
        // Animator "dance" values are 1 for jump, 2 for flip and 3 for spin; resetDance sets it
        // back to 0.
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetInteger("dance", 1);
        PlayerMove = Dance.jump;
        Debug.Log("Player Move : " + PlayerMove.ToString());
        CheckMove();
    }

    public void Flip()
    {
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetInteger("dance", 2);
        PlayerMove = Dance.flip;
        Debug.Log("Player Move : " + PlayerMove.ToString());
        CheckMove();
    }

    public void Spin()
    {
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetInteger("dance", 3);
        PlayerMove = Dance.spin;
        Debug.Log("Player Move : " + PlayerMove.ToString());
        CheckMove();
    }

    public void CheckMove()
    {
        // Scheduled on every press, including presses after the dance has finished.
        Invoke("resetDance", 0.5f);
        // The press that arrives after the final round does not score; it reports success or
        // failure and returns. Every later press reports again.
        if(danceFinish)
        {
            Debug.Log("Dancefinished");
            if(CorretMove >= TotalMoves)
            {
                FindObjectOfType<DancerRoomTrigger>().Dance_Moves_Finished();
            }
            else
            {
                FindObjectOfType<DancerRoomTrigger>().HideHud();
                FindObjectOfType<QuestSystem>().TaskFail();
            }
            return;
        }
        // A button press ends the round: like the timeout in Update, it advances currentMove and
        // picks the next target.
        currentMove++;
        if (PlayerMove == TargetMove)
        {
            Debug.Log("Perfect");
            CorretMove++;
            currentTime = 0;
            Instantiate(Resources.Load("Effects/Perfect"));
            // DialogBox is called with false for the old target before the next target is
            // announced.
            SingletonForScripts<TutorialManager>.Instance.DialogBox(false, TargetMove.ToString(), 1f);
            SetCurrentMove(Random.Range(0, 3));
            if (currentMove >= TotalMoves)
            {
                danceFinish = true;
            }
        }
        else
        {
            Debug.Log("Faild");
            currentTime = 0;
            Instantiate(Resources.Load("Effects/Fail"));
            SingletonForScripts<TutorialManager>.Instance.DialogBox(false, TargetMove.ToString(), 1f);
            SetCurrentMove(Random.Range(0, 3));
            if (currentMove >= TotalMoves)
            {
                danceFinish = true;
            }
        }
    }

    private void resetDance()
    {
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetInteger("dance", 0);
    }
}
