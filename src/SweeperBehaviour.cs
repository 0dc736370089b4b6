/*
 * Drives a NavMesh character that wanders between random points, pauses at each one, and turns to
 * face the player while idle; it also answers greetings and help requests through the chat
 * manager. Awake caches the agent and animator, Start sets walking and picks the first
 * destination, and LateUpdate checks each frame for arrival, counts the pause while idle, then
 * picks the next point. The animator float "motion" is set together with agent speed: 0 idle, 1
 * walk, 2 run. Two public flags stop the wandering: playerDetected skips the arrival logic
 * entirely, and hasEnteredPrinicpleOffice stops new points from being chosen.
 */
using UnityEngine;

/*
 * This class has all the character AI and animation associated with it.
 */ 
public class SweeperBehaviour : MonoBehaviour
{
    /// <summary>
    /// LateUpdate only tests for idle, to decide whether to turn toward CurrentObject.
    /// </summary>
    public enum State
    {
        idle,
        walk,
        run,
    };


    /// <summary>
    /// Agent speed while walking; SetRun uses a fixed 3 instead.
    /// </summary>
    public float WalkSpeed = 1.2f;
    /// <summary>
    /// Seconds spent idle at a reached point before a new one is picked.
    /// </summary>
    public float WaitForSecond;
    /// <summary>
    /// Parent whose children are the candidate waypoints; when null, FindPoint picks a random
    /// NavMesh spot instead.
    /// </summary>
    public Transform PointsArray;

    NavMeshAgent _agent;
    Animator _anim;

    /// <summary>
    /// Current destination, used by LateUpdate's arrival check; Talk overwrites it with the current
    /// position.
    /// </summary>
    Vector3 point;
    State _currentState;
    NavMeshPath _path;
    GameObject CurrentObject;

    /// <summary>
    /// Idle time accumulated at the current point; SetNextPoint resets it to 0.
    /// </summary>
    float waittime;

    /// <summary>
    /// Once true, neither arrival nor a lost path picks a new point, so the sweeper stays where its
    /// last destination left it.
    /// </summary>
    public bool hasEnteredPrinicpleOffice;
    public bool playerDetected;

    void Awake()
    {
        hasEnteredPrinicpleOffice = false;
        playerDetected = false;
        point = Vector3.zero;
        _path = new NavMeshPath();
        _agent = this.GetComponent<NavMeshAgent>();
        _anim = this.GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        _agent.angularSpeed = 300f;
        SetWalk();
        SetNextPoint();
    }

    public void SetWalk()
    {
        _currentState = State.walk;
        _anim.SetFloat("motion",1);
        _agent.speed = WalkSpeed;
    }

    public void SetRun()
    {
        _currentState = State.run;
        _anim.SetFloat("motion", 2);
        _agent.speed = 3;
    }

    void MoveToPoint(Vector3 point)
    {
        _agent.SetDestination(point);
    }

    /*
    * Picks the next point to walk to: a random child of the current path,
    * or a random nearby point on the NavMesh when no path is set.
    */ 
    void SetNextPoint()
    {
        // Walk is set first so the agent regains speed after SetIdel set it to 0.
        SetWalk();
        if (PointsArray != null)
        {
            // The integer Random.Range excludes its max, so with 4 children the index is 0 to 3.
            point = PointsArray.GetChild(UnityEngine.Random.Range(0, PointsArray.childCount)).position;
            MoveToPoint(point);
        }
        else
        {
            point = FindPoint();
            MoveToPoint(point);
        }
        waittime = 0;
    }

    void LateUpdate()
    {
        // Turning by hand only while idle, because the agent steers while moving.
        if (_currentState == State.idle && CurrentObject != null)
        {
            LookRotation(CurrentObject.transform);
        }

        if (playerDetected == false)
        {
            // Within 1 unit of the destination counts as arrived.
            if (Vector3.Distance(this.transform.position, point) < 1)
            {
                // Each frame in range adds deltaTime and keeps the sweeper idle; with
                // WaitForSecond 2 at 60 fps that is about 120 frames. The return skips the no-path
                // check below so the pause is not cut short.
                if (waittime < WaitForSecond)
                {
                    waittime += Time.deltaTime;
                    SetIdel();
                    return;
                }
                else if (!hasEnteredPrinicpleOffice)
                {
                    SetNextPoint();
                }
            }
            // Fallback when the agent holds no path, such as an unreachable destination.
            if (!_agent.hasPath && !hasEnteredPrinicpleOffice)
            {
                SetNextPoint();
            }
        }

    }

    //switch statement here
    public void ChangePathArray(string path)
    {
        // Path holders are looked up by child name under the sweeper's own parent.
        Transform parent = this.transform.parent;
        switch(path)
        {
            case "normal":
                PointsArray = parent.FindChild("NormalPath");;
                SetNextPoint();
                break;
            case "principle Office":
                PointsArray = parent.FindChild("PrincipleOfficepath");
                SetNextPoint();
                break;
            // Any unrecognised name falls back to the normal path.
            default:
                PointsArray = parent.FindChild("NormalPath");
                SetNextPoint();
                break;
        }
    }

    public void SetCurrentObject(GameObject currObj)
    {
        CurrentObject = currObj;
    }

    public void SetIdel()
    {
        _currentState = State.idle;
        // Fetches the Animator here too, in case this is called while _anim is still unset.
        if(_anim == null ) {
            _anim = this.GetComponent<Animator>();
        }
        _anim.SetFloat("motion", 0);
        _agent.speed = 0;
    }

    public void Talk()
    {
        // Setting the destination to its own position gives a distance of 0, so LateUpdate keeps
        // it idle for WaitForSecond before moving on.
        point = this.transform.position;
        SetIdel();
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            // The player becomes the look target until OnTriggerExit clears it.
            CurrentObject = other.gameObject;
        }
        if (other.gameObject.tag == "NPC")
        {
   
        }

        if (other.gameObject.tag == "OpenItem")
        {
                // Opens any OpenItem the sweeper walks into.
                other.gameObject.GetComponent<OpenBehaviour>().open = true;
        }

        if (other.gameObject.name.Equals("PrincipleRoomTrigger"))
        {
            // Stops choosing new points and deactivates the first DetectionTrigger found.
            hasEnteredPrinicpleOffice = true;
            FindObjectOfType<DetectionTrigger>().gameObject.SetActive(false);
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            CurrentObject = null;
        }
    }

    #region ChatProcedureAPI
    /* 
     * This method is called when the sweeper sees a player and needs to reply
     * based on the replies set in the Game Dialouge Class
     */
    public void Greet_Reply(int Random_No_From_Player)
    {
        int max;
        int rand_option = 0;
        string stringtosend = string.Empty;
        Dialouges.Data local_dialogue = ChatManager.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;

        //Calculating replies based on how the player is talking
        if (UnityEngine.Random.Range(0, 3).Equals(0))
        {
            //Getting the lenght of last game dailogue section 
            max = local_dialogue.Greet_Negative_Replies.Count;
            rand_option = UnityEngine.Random.Range(0, max);
            stringtosend = local_dialogue.Greet_Negative_Replies[rand_option].my_Dialouge;
        }
        else
        {
            // The player's number is used directly as the index, so it must be below the positive
            // list's count.
            stringtosend = local_dialogue.Greet_Positive_Replies[Random_No_From_Player].my_Dialouge;
        }

        //Sending the chat to Dialogue System
        this.GetComponent<LookBehaviour>().LookTowardsPlayer();
        ChatManager.Instance.ShowDialog(this.transform.gameObject, stringtosend, PositionSet.up, 3);
    }

    public void Help_Reply()
    {
        int max;
        int rand_option = 0;
        string stringtosend = string.Empty;
        Dialouges.Data local_dialogue = ChatManager.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;

        //Getting the lenght of last game dailogue section 
        max = local_dialogue.Help_Replies[0].help_String.Count;
        rand_option = UnityEngine.Random.Range(0, max);
        stringtosend = local_dialogue.Help_Replies[0].help_String[rand_option];

        this.GetComponent<LookBehaviour>().LookTowardsPlayer();
        ChatManager.Instance.ShowDialog(this.transform.gameObject, stringtosend, PositionSet.up, 3);

    }
    #endregion
    Vector3 FindPoint()
    {
        // Random offset within a sphere of radius 10 around the sweeper, then snapped to the
        // nearest NavMesh position within 10 units on the agent's areas.
        Vector3 randomDirection = UnityEngine.Random.insideUnitSphere * 10.0f;
        randomDirection += this.transform.position;
        NavMeshHit hit;
        NavMesh.SamplePosition(randomDirection, out hit, 10.0f, _agent.areaMask);
        return hit.position;
    }

    public void LookRotation(Transform target)
    {
        Vector3 pos = target.position - this.transform.position;
        // Turns at most 1 / 0.5 = 2 radians per second; at 60 fps that is about 0.033 radians per
        // frame, and the 0 magnitude delta keeps the vector length unchanged.
        Vector3 newDir = Vector3.RotateTowards(this.transform.forward, pos, 1 / 0.5f * Time.deltaTime, 0.0f);
        this.transform.rotation = Quaternion.LookRotation(newDir);
    }
}
