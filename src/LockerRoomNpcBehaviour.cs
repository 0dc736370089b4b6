/*
 * Moves an NPC with a NavMeshAgent between random child points of PointsArray, or random nearby
 * navmesh positions when there are none. LateUpdate drives the roaming each frame. The NPC pauses
 * at a point while a player or NPC caught by its trigger stays near, and turns to face it. Bullies
 * stay in place, keep their target and can be turned into roaming students by hit_it. Greeting and
 * help replies pick dialogue from ChatManager's Dialouges component.
 */
using UnityEngine;
public class LockerRoomNpcBehaviour : MonoBehaviour {

    public bool NotRun;
    public bool isBully;
	/// <summary>
	/// Agent speed in the walk state; running always uses a fixed 3.
	/// </summary>
	public float WalkSpeed = 1.2f;
    /// <summary>
    /// Longest time, in seconds, the NPC lingers at a reached point while CurrentObject is set.
    /// </summary>
    public float WaitForSecond;
    public Transform PointsArray;

	private NavMeshAgent _agent;
	private Animator _anim;
    private Vector3 point;
    /// <summary>
    /// Set by the Set* methods; LateUpdate reads only whether it is idle, to decide on turning.
    /// </summary>
    State _currentState;
    private NavMeshPath _path;
    /// <summary>
    /// The player or NPC that last entered the trigger. It is the facing target and the reason to
    /// linger at a point.
    /// </summary>
    GameObject CurrentObject;
    /// <summary>
    /// Seconds spent lingering at the current point; SetNextPoint sets it back to zero.
    /// </summary>
    float waittime;

    /// <summary>
    /// Blocks a new punch until DescreaseHealth clears it one second after the punch starts.
    /// </summary>
    bool setPunch;
    public Transform _DestinationPoint;
    /// <summary>
    /// True while running to the offset destination. It stops the idle facing, and SetNextPoint
    /// clears it.
    /// </summary>
    private bool isMovingTowardsDestination;
    public enum State
    {
        idle,
        walk,
        run,
        punch
    }

    void Start() {
        point = Vector3.zero;
        _path = new NavMeshPath();
        _agent = this.GetComponent<NavMeshAgent>();
        _anim = this.GetComponent<Animator>();
		_agent.angularSpeed = 300;
		_agent.acceleration = 100;
        if (!isBully) {
            SetWalkorRun();
            SetNextPoint();
        }
        else
        {
            // Bullies skip roaming and instead get a 1.5 sphere collider radius for trigger
            // contacts.
            GetComponent<SphereCollider>().radius = 1.5f;
        }
    }

    void SetIdel() {
        _currentState = State.idle;
        // Components are fetched here if missing, so SetIdel still works when it runs before Start
        // has cached them.
        if (!_anim)
            _anim = GetComponent<Animator>();
        // The "motion" float is 0 for idle, 1 for walk and 2 for run.
        _anim.SetFloat("motion", 0.0f);
        if (!_agent)
            _agent = GetComponent<NavMeshAgent>();
        _agent.speed = 0;
    }

    void SetWalk() {
        _currentState = State.walk;
        _anim.SetFloat("motion", 1.0f);
        _agent.speed = WalkSpeed;
    }

    void SetPunch() {
        if (!setPunch) {
            _currentState = State.punch;
            _anim.SetTrigger("punch");
            _agent.speed = 0;
            setPunch = true;
            // Invoke calls by name, so renaming DescreaseHealth would silently stop the damage and
            // leave setPunch stuck true.
            Invoke("DescreaseHealth", 1);
        }
    }
    void SetRun() {
        _currentState = State.run;
        _anim.SetFloat("motion", 2.0f);
        _agent.speed = 3.0f;
    }

    void MoveToPoint(Vector3 point) {
        if (_agent.enabled) {
            _agent.SetDestination(point);
        }
    }

    void SetNextPoint() {
        // An idle NPC has speed 0, so a new point also picks its gait again.
        SetWalkorRun();
        if (PointsArray != null) {
            // The integer Random.Range excludes its maximum, so any child from 0 to childCount - 1
            // can be picked.
            point = PointsArray.GetChild(Random.Range(0, PointsArray.childCount)).position;
            MoveToPoint(point);
        } else {
            point = FindPoint();
            MoveToPoint(point);
        }

        waittime = 0;
        CurrentObject = null;
        isMovingTowardsDestination = false;
    }
    private void LateUpdate()
    {

        // Facing only happens while the NPC lingers idle at a point. An AnimalBehaviour on the
        // other object is turned back toward this NPC.
        if (!isMovingTowardsDestination && _currentState == State.idle && CurrentObject != null)
        {
            if (CurrentObject.CompareTag("Player") && isBully)
            {
                LookRotation(CurrentObject.transform);
            }
            else
            {
                LookRotation(CurrentObject.transform);
            }

            if(CurrentObject.GetComponent<AnimalBehaviour>()) { CurrentObject.GetComponent<AnimalBehaviour>().LookRotation(transform); }
        }
        // Bullies stay put: only other NPCs walk between points.
        if (isBully)
            return;

        // Within 1.2 units the point counts as reached. For example, with WaitForSecond = 3 and
        // someone nearby, the NPC idles for about 3 s of frames before moving on. If no one is
        // nearby, it moves on at once.
        if (Vector3.Distance(transform.position, point) <= 1.2f)
        {
            if (waittime < WaitForSecond && CurrentObject != null)
            {
                waittime += Time.deltaTime;
                SetIdel();
                return;
            }



            SetNextPoint();
        }

        if (Vector3.Distance(transform.position, point) >1.2f)
        {
            // The destination is sent again each frame while a path exists. If the agent has lost
            // its path, a fresh point is chosen.
            if (_agent.hasPath)
            {
                MoveToPoint(point);
            }
            else
            {
                SetWalkorRun();
                SetNextPoint();
            }
        }
    }

    void SetWalkorRun() {
            SetWalk();
    }

    public void Talk() {
        // Making the current position the target makes LateUpdate treat it as reached. The NPC
        // then stays idle only while CurrentObject is set and waittime is below WaitForSecond.
        point = this.transform.position;
        SetIdel();
    }
    /// <summary>
    /// A non-bully keeps the first player but lets any NPC replace its target. A bully always takes
    /// the newest player.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Player"))
        {
            if (CurrentObject == null && !isBully)
            {
                CurrentObject = other.gameObject;

            }
            else if (isBully)
            {
                CurrentObject = other.gameObject;

            }
        }
        if (other.gameObject.CompareTag("NPC")&&!isBully)
        {

                CurrentObject = other.gameObject;
            
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
        }
        // For a non-bully, any collider that leaves clears the target, even if it is not the one
        // held.
        if (!isBully)
        {
            CurrentObject = null;
        }
    }

    public void Make_Bully_A_Good_Student()
    {
        isBully = false;
        // SetNextPoint picks walk speed, then SetRun raises it to 3, so the freed bully runs to
        // its first point.
        SetNextPoint();
        this.SetRun();
    }

    public void Greet_Reply(int Random_No_From_Player)
    {
        int Total_Count_In_List;
        int Random_No_From_NPC = 0;
        string reply = string.Empty;
        var dialogues = ChatManager.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;

        // The integer range 0 to 2 makes a negative reply a 1-in-3 chance.
        bool Does_NPC_Dislike_Player = UnityEngine.Random.Range(0, 3).Equals(0);


        if (Does_NPC_Dislike_Player) {
            Total_Count_In_List = dialogues.Greet_Negative_Replies.Count;
            Random_No_From_NPC = UnityEngine.Random.Range(0, Total_Count_In_List);
            reply = dialogues.Greet_Negative_Replies[Random_No_From_NPC].my_Dialouge;
        }
        else
        {
            // The caller's number indexes the positive list directly, so it must be below that
            // list's count.
            reply = dialogues.Greet_Positive_Replies[Random_No_From_Player].my_Dialouge;

        }

        GetComponent<LookBehaviour>().LookTowardsPlayer();
        ChatManager.Instance.ShowDialog(transform.gameObject, reply, PositionSet.left, 3);
    }

    public void Help_Reply(int helpIndex)
    {
        int Total_Count_In_List;
        int Random_No_From_NPC = 0;
        string reply = string.Empty;
        var dialogues = ChatManager.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;

            Total_Count_In_List = dialogues.Help_Replies[Constants.selectedLevel].help_String.Count;
            Random_No_From_NPC = UnityEngine.Random.Range(0, Total_Count_In_List);
            // Replies come from the selected level's help list at helpIndex.
            reply = dialogues.Help_Replies[Constants.selectedLevel].help_String[helpIndex];

        GetComponent<LookBehaviour>().LookTowardsPlayer();
        ChatManager.Instance.ShowDialog(transform.gameObject, reply, PositionSet.left, 3);
    }

    private Vector3 FindPoint() {
        // The radius is a whole number from 5 to 39. The point is offset from the NPC and snapped
        // to the agent's navmesh areas within 10 units.
        Vector3 randomInSphere = UnityEngine.Random.insideUnitSphere * UnityEngine.Random.Range(5, 40);
        randomInSphere += this.transform.position;

        NavMeshHit hitInfo;


        NavMesh.SamplePosition(randomInSphere, out hitInfo, 10, _agent.areaMask);

        return hitInfo.position;
    }

    public void SetPoints_ForLockerRoomNPCs()
    {
        // X and z each get a whole-number offset from 5 to 9 beyond the destination, which spreads
        // NPCs sent there.
        var endpoint = _DestinationPoint.position + new Vector3(Random.Range(5, 10), 0, Random.Range(5, 10));
        point = endpoint;
        isMovingTowardsDestination = true;
        MoveToPoint(endpoint);
        SetRun();
    }

    void LookRotation(Transform target)
    {
        var relativePos = target.position - transform.position;
        // The turn is limited to 2 radians per second, so the facing change is smooth across
        // frames.
        var newDir = Vector3.RotateTowards(transform.forward, relativePos, 2 * Time.deltaTime, 0);
        transform.rotation = Quaternion.LookRotation(newDir);
    }

    //////////Code Used for Punching when near player///////////////////
    public void DescreaseHealth()
    {
        GameObject.FindWithTag("Player").GetComponent<PlayerController>().ReduceHealth();
        setPunch = false;
 
    }

    public void hit_it()
    {
        // After a 0.5 s delay, GetHit plays the hit animation and converts the bully to a roaming
        // student.
        Invoke("GetHit", 0.5f);
    }

    void GetHit()
    {
        GetComponent<Animator>().SetTrigger("hit");
        Make_Bully_A_Good_Student();
    }
}
