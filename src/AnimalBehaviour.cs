/*
 * Drives an NPC on the navmesh with a NavMeshAgent and an Animator: it wanders between target
 * points, or, when isBully is set, chases the player and punches. LateUpdate runs the behaviour
 * each frame. It reads the destination point, the CurrentObject set by the trigger callbacks, and
 * the wait timer. It then switches gait through SetIdel, SetWalk, SetRun and SetPunch, which keep
 * the Animator's motion value and the agent speed in step. Dialog replies and being hit set
 * isBusy, which makes LateUpdate return at once. Replies schedule ResetBusy to pick a new point
 * again.
 */
using UnityEngine;

public class AnimalBehaviour : MonoBehaviour {

    public float WalkSpeed = 1.2f;
    public float ArriveDistance = 1.2f;
    public bool NotRun;

 
    /// <summary>
    /// A bully skips wandering, chases the player that entered its trigger and punches within 1.2
    /// units; getting hit clears it.
    /// </summary>
    public bool isBully;
    /// <summary>
    /// Seconds to stand idle at an arrived point, summed in waittime; the wait only happens while
    /// CurrentObject is set or NotRun is true.
    /// </summary>
    public float WaitForSecond;
    /// <summary>
    /// Parent whose children are the candidate wander targets; when null, FindPoint samples a
    /// random navmesh position instead.
    /// </summary>
    public Transform PointsArray;
    public enum State { idle, walk, run, punch };
    private NavMeshAgent _agent;
    private Animator _anim;
    private Vector3 point;
    private State _currentState;
    private NavMeshPath _path;
    private GameObject CurrentObject;
    private float waittime;
    /// <summary>
    /// Latches SetPunch so the punch trigger fires once; DescreaseHealth clears it for the next
    /// punch.
    /// </summary>
    private bool setPunch;
    /// <summary>
    /// While true, LateUpdate returns at once and the NPC keeps whatever state it had.
    /// </summary>
    private bool isBusy;

	// Use this for initialization
	void Start () {
        point = Vector3.zero;
        _path = new NavMeshPath();
        _agent = GetComponent<NavMeshAgent>();
        _anim = GetComponent<Animator>();
        // High turn rate and acceleration make the speeds set by the gait methods take effect
        // almost at once.
        _agent.angularSpeed = 300;
        _agent.acceleration = 100;
        if (!isBully)
        {
            SetWalkorRun();
            SetNextPoint();
        }
        else
        {
            // A bully's trigger sphere of radius 1.5 is where OnTriggerEnter picks up the player
            // to chase, while the punch range in LateUpdate is 1.2.
            GetComponent<SphereCollider>().radius = 1.5f;
        }
	}
    /// <summary>
    /// Motion 0 and speed 0 hold the agent in place; the components are fetched lazily in case this
    /// runs before Start cached them.
    /// </summary>
    void SetIdel()
    {
        _currentState = State.idle;
        if (!_anim)
            _anim = GetComponent<Animator>();
        _anim.SetFloat("motion", 0);
        if (!_agent)
            _agent = GetComponent<NavMeshAgent>();
        _agent.speed = 0;
    }
    void SetWalk()
    {
        _currentState = State.walk;
        _anim.SetFloat("motion", 1);
        _agent.speed = WalkSpeed;
    }
    void SetPunch()
    {
        if (!setPunch)
        {
            _currentState = State.punch;
            _anim.SetTrigger("punch");
            _agent.speed = 0;
            setPunch = true;
        }
    }
    void SetRun()
    {
        _currentState = State.run;
        _anim.SetFloat("motion", 2);
        // Run speed is fixed at 3, unlike walking, which uses WalkSpeed.
        _agent.speed = 3;
    }
    void MoveToPoint(Vector3 point)
    {
        if (_agent)
            _agent.SetDestination(point);
    }
    public void SetNextPoint()
    {
        // An idle NPC has speed 0, so a new point also picks its gait again.
        SetWalkorRun();
        if (PointsArray != null)
        {
            point = PointsArray.GetChild(Random.Range(0, PointsArray.childCount)).position;
            MoveToPoint(point);
        }
        else
        {
            point = FindPoint();
            MoveToPoint(point);
        }
        // Resetting waittime and CurrentObject starts a fresh wait at the next point.
        waittime = 0;
        CurrentObject = null;
    }
    void LateUpdate()
    {
        if (isBusy)
            return;
        if (_currentState == State.idle)
        {
            if (CurrentObject != null)
            {
                if (CurrentObject.CompareTag("Player") && isBully)
                    LookRotation(CurrentObject.transform);
                else
                    LookRotation(CurrentObject.transform);
              
                if (CurrentObject.GetComponent<AnimalBehaviour>() && !isBusy)
                    CurrentObject.GetComponent<AnimalBehaviour>().LookRotation(transform);
            }
        }
        if (!isBully)
        {
            if (Vector3.Distance(transform.position, point) <= ArriveDistance)
            {
                // && binds tighter than ||, so this reads (still waiting and someone nearby) or
                // (still waiting and NotRun). Example: with WaitForSecond 3 and NotRun true, the
                // NPC idles for about 3 seconds of summed frame time, then SetNextPoint runs; with
                // neither condition it moves on at once.
                if (waittime < WaitForSecond && CurrentObject!=null ||waittime < WaitForSecond && NotRun)
                {
                    waittime += Time.deltaTime;
                    SetIdel();
                }
                else
                {
             
                    SetNextPoint();
                }
               

            }
            // Distance is measured again because the branch above may have chosen a new point;
            // with no path on the agent, a fresh gait and point are picked.
            if (Vector3.Distance(transform.position, point) > ArriveDistance)
            {
                if (_agent.hasPath)
                    MoveToPoint(point);
                else
                {
                    SetWalkorRun();
                    SetNextPoint();
                }
            }
        }
        else
        {
            // A bully's CurrentObject is not cleared in OnTriggerExit, so the chase goes on after
            // the player leaves the trigger.
            if (CurrentObject != null)
            {
                // Within 1.2 units the bully stops, punches once and turns toward the
                // Player-tagged object; otherwise it walks after the target, re-pathing every
                // frame.
                if (Vector3.Distance(transform.position, CurrentObject.transform.position) < 1.2f)
                {
                    SetPunch();
                    LookRotation(GameObject.FindWithTag("Player").transform);
                }
                else
                {
                    SetWalk();
                    MoveToPoint(CurrentObject.transform.position);
                }
            }
        }
    }
    void SetWalkorRun()
    {
        // Random.Range on ints excludes the upper bound, so this gives 0 or 1: a coin flip between
        // run and walk, where NotRun turns the run side into a walk.
        if (Random.Range(0, 2).Equals(0))
        {
            if (!NotRun)
            {
                SetRun();
            }
            else
            {
                SetWalk();
            }
        }
        else
        {
            SetWalk();
        }
    }
    public void Talk()
    {
        // Setting the point to the current position makes the next LateUpdate treat the NPC as
        // already arrived.
        point = transform.position;
        SetIdel();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // A non-bully keeps the first player it met, while a bully always retargets to the
            // player; an entering NPC overrides either for non-bullies.
            if (CurrentObject == null && !isBully)
                CurrentObject = other.gameObject;
   
            else if (isBully)
            {
                CurrentObject = other.gameObject;
            }
        }
        if (other.gameObject.CompareTag("NPC") && !isBully)
        {
            CurrentObject = other.gameObject;
        }
        if (other.gameObject.CompareTag("OpenItem"))
        {
            // Conference doors stay shut while a MeetingRoomTrigger or FireAlarmAction exists in
            // the scene; every other OpenItem opens on contact.
            if (other.gameObject.name.ToLower().Contains("conference"))
            {
                if(!FindObjectOfType<MeetingRoomTrigger>() && !FindObjectOfType<FireAlarmAction>())
                  other.GetComponent<OpenBehaviour>().OpenDoor();
            }
            else
                other.GetComponent<OpenBehaviour>().OpenDoor();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && isBully)
        {
            SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.AttackButton, false);
        }
        // Non-bullies drop their target on any exit, including one by an object that was not the
        // target.
        if (!isBully)
            CurrentObject = null;
    }
    public void Make_Bully_A_Good_Student()
    {
        // Awards 5 XP; with isBully false and isBusy true, LateUpdate returns early and the former
        // bully stays put.
        FindObjectOfType<XpSystem>().UpdateXpBar(5);
        isBully = false;
        isBusy = true;
        if (Constants.selectedLevel == 6)
        {
            QuestSystem questSystem = FindObjectOfType<QuestSystem>();
            questSystem.TaskComplete();

        }
        if (FindObjectOfType<CafeteriaLevel>())
        {
            FindObjectOfType<CafeteriaLevel>().isBullyBeaten = true;
            SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
            SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Now Go to ATM to draw some money",4f);
        }
        SingletonForScripts<ChatManager>.Instance.ShowDialog(gameObject, " Sorry !I won't bother you again", PositionSet.left,5);
        
    }
    public void Greet_Reply(int Random_No_From_Player)
    {
        int negative_replies = 0;
        int randomNo = 0;
        string greet_Reply = string.Empty;
        Dialouges.Data dialogues = SingletonForScripts<ChatManager>.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;
        // One call in three picks a random negative reply; otherwise Random_No_From_Player must be
        // a valid index into Greet_Positive_Replies.
        if (Random.Range(0, 3).Equals(0))
        {
            negative_replies = dialogues.Greet_Negative_Replies.Count;
            randomNo = Random.Range(0, negative_replies);
            greet_Reply = dialogues.Greet_Negative_Replies[randomNo].my_Dialouge;
        }
        else
        {
            greet_Reply = dialogues.Greet_Positive_Replies[Random_No_From_Player].my_Dialouge;
        }
        GetComponent<LookBehaviour>().LookTowardsPlayer();
        SingletonForScripts<ChatManager>.Instance.ShowDialog(transform.gameObject, greet_Reply,PositionSet.left,5);
        SetIdel();
        // Busy for 5 seconds, matching the 5-second dialog, after which ResetBusy resumes
        // wandering.
        isBusy = true;
        Invoke("ResetBusy", 5);
    }
    public void Help_Reply(int helpIndex)
    {
        int help_replies = 0;
        int randomNo = 0;
        string help_Reply = string.Empty;
        Dialouges.Data dialogues = SingletonForScripts<ChatManager>.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;
            // Help_Replies is indexed by Constants.selectedLevel, and helpIndex picks the string
            // within that level.
            help_replies = dialogues.Help_Replies[Constants.selectedLevel].help_String.Count;
            randomNo = Random.Range(0, help_replies);
            help_Reply = dialogues.Help_Replies[Constants.selectedLevel].help_String[helpIndex];
            // Near the basketball court, a fixed line replaces the level's help text.
            if (FindObjectOfType<PlayerHelpTrigger>() && FindObjectOfType<PlayerHelpTrigger>().isAtBasketBallCourt)
            {
                if(Constants.selectedLevel==7 || FindObjectOfType<BasketBallTrigger>())
                help_Reply = "You are at the basket ball court. what are you looking for?";
            else
                help_Reply = "You are almost there!"; 

            }
      
        GetComponent<LookBehaviour>().LookTowardsPlayer();
            SingletonForScripts<ChatManager>.Instance.ShowDialog(transform.gameObject, help_Reply,PositionSet.left,5);
        SetIdel();
        isBusy = true;

        Invoke("ResetBusy", 5);
    }
    void ResetBusy()
    {
        isBusy = false;
        SetNextPoint();
    }
    Vector3 FindPoint()
    {
        // Random.Range(5, 40) on ints gives 5 to 39, scaled by a point inside the unit sphere, so
        // the offset reaches up to 39 units, height included. SamplePosition then snaps it within
        // 10 units onto the agent's areas.
        Vector3 randomDirection = Random.insideUnitSphere * Random.Range(5, 40);

        randomDirection += transform.position;
        NavMeshHit hit;
        NavMesh.SamplePosition(randomDirection, out hit, 10, _agent.areaMask);
        return hit.position;
    }
    public void LookRotation(Transform target)
    {
        Vector3 targetDir = target.position - this.gameObject.transform.position;
        // Turns at most 2 radians per second toward the target, so repeated frames ease the facing
        // round.
        Vector3 _newRotDir = Vector3.RotateTowards(transform.forward, targetDir, 2.0f * Time.deltaTime, 0);
        transform.rotation = Quaternion.LookRotation(_newRotDir);
    }
    public void DescreaseHealth()
    {
        // Damages the Player-tagged object's PlayerController and re-arms SetPunch.
        GameObject.FindWithTag("Player").GetComponent<PlayerController>().ReduceHealth();
        setPunch = false;
    }
    public void hit_it()
    {
        // After 1.2 seconds GetHit plays the hit reaction, and 2 seconds later
        // Make_Bully_A_Good_Student runs.
        Invoke("GetHit", 1.2f);
    }
    void GetHit()
    {
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.AttackButton, false);
        SingeltonBase<SoundManager>.Instance.playOtherSound(12);
        isBully = false;
        GetComponent<Animator>().SetTrigger("hit");
        Invoke("Make_Bully_A_Good_Student", 2);
        isBusy = true;
    }

    public void Throw()
    {


    }
}
