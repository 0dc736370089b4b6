/*
 * Moves an NPC with a NavMeshAgent once startWalking is set, either chasing the player every frame
 * or heading to a destination set elsewhere. Update checks which mission components exist in the
 * scene to decide what arrival means. A ThrowPaperBall, CommentPlacement or SleepingBehavior makes
 * arrival fail the quest task and play the teaching and failure animations. A LabExperimentTrigger
 * ends in the jar-swap effect instead. Clearing startWalking halts the agent, and StartBehavior
 * resumes it.
 */
using UnityEngine;

public class NPCFollow : MonoBehaviour
{
    public bool startWalking;
    private GameObject player;
    public NavMeshAgent _npcAgent;
    private Animator _animator;
    public bool chasePlayer;
    private bool frezePlayer;
    public float npcWalkOffset = -0.1f;
    void Start()
    {
    }

    void Awake()
    {
        // Cached in Awake so the player reference exists before the first Update.
        player = SingletonForScripts<References>.Instance.player;
        _npcAgent = GetComponent<NavMeshAgent>();
        _animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (frezePlayer)
        {
            // While frezePlayer is set, the player's height is pinned to 4 every frame.
            player.transform.position = new Vector3(player.transform.position.x, 4, player.transform.position.z);
        }
        if (startWalking)
        {
            if (chasePlayer)
            {
                // The destination is reset to the player's current position every frame, so the
                // chase follows a moving player.
                _npcAgent.destination = SingletonForScripts<References>.Instance.player.transform.position;
                //the student reaches player position but the play is not still here, mission failed
                if (FindObjectOfType<ThrowPaperBall>() && !_npcAgent.pathPending)
                {
                    // Checked only once pathPending is false, when remainingDistance is valid;
                    // arrival also needs the agent stopped or pathless.
                    if (_npcAgent.remainingDistance <= _npcAgent.stoppingDistance)
                    {
                        if (!_npcAgent.hasPath || _npcAgent.velocity.sqrMagnitude == 0f)
                        {
                            FindObjectOfType<QuestSystem>().TaskFail();  //end of mission
                            startWalking = false; 
                            _animator.SetTrigger("teaching");
                            gameObject.transform.LookAt(player.transform);
                            player.GetComponent<Animator>().SetTrigger("failure");
                        }
                    }
                }
                //comment removal the student goes and tries to find the comment but its not there,mission failed.
                if (!_npcAgent.pathPending && _npcAgent.remainingDistance < 1.5f && FindObjectOfType<CommentPlacement>())
                {
                    FindObjectOfType<QuestSystem>().TaskFail();
                    startWalking = false;
                    _animator.SetTrigger("teaching");
                    gameObject.transform.LookAt(player.transform);
                    player.GetComponent<Animator>().SetTrigger("failure");
                }
                //the student reaches player position but the player is sleeping, mission failed.
                if (FindObjectOfType<SleepingBehavior>() && !_npcAgent.pathPending)
                {
                    if (_npcAgent.remainingDistance <= _npcAgent.stoppingDistance)
                    {
                        if (!_npcAgent.hasPath || _npcAgent.velocity.sqrMagnitude == 0f)
                        {
                            FindObjectOfType<QuestSystem>().TaskFail();
                            startWalking = false;
                            _animator.SetTrigger("teaching");
                            gameObject.transform.LookAt(player.transform);
                            player.GetComponent<Animator>().SetTrigger("failure");
                        }
                    }
                }
            }
            //player goes to lab, successfully completed mechanical lab mission
            if (FindObjectOfType<LabExperimentTrigger>() && !_npcAgent.pathPending)
            {
                    if (_npcAgent.remainingDistance <= _npcAgent.stoppingDistance)
                    {
                        if (!_npcAgent.hasPath || _npcAgent.velocity.sqrMagnitude == 0f)
                        {
                            startWalking = false;
                            _animator.SetTrigger("teaching");
                            FindObjectOfType<SwapNames>().ShowEffectSwapJars();    
                        }
                    }
                
            }
            // The offset is subtracted from speed, so a still agent reads −0.1 and a speed of 1.0
            // reads 0.9.
            _animator.SetFloat("motion", _npcAgent.velocity.magnitude+npcWalkOffset);
        }
        else
        {
            if (_npcAgent.hasPath)
            {
                // Stop pauses path following while velocity is zeroed, so the NPC halts at once
                // rather than coasting.
                _npcAgent.Stop();
            }
            _npcAgent.velocity = Vector3.zero;
            _animator.SetFloat("motion", 0f);
        }
    }

    public void StartBehavior()
    {
        startWalking = true;
        // Resume undoes the Stop applied while startWalking was false.
        _npcAgent.Resume();
    }

    void OnTriggerEnter(Collider collider)
    {
        
    }
}
