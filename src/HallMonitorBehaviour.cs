/*
 * Drives a patrolling NPC on a NavMeshAgent. It walks to a random child of PointsArray, or to a
 * sampled nearby NavMesh point when none is set, idles WaitForSecond seconds on arrival, then
 * picks another point. LateUpdate runs this loop while playerDetected is false, and stops choosing
 * new points once PrincipleRoomTrigger has been entered. ChangePathArray swaps the route to a
 * named sibling path and restarts walking; the state setters keep the animator's "motion" value in
 * step with agent speed. It also answers greet and help chats with random lines from ChatManager's
 * dialogue data.
 */
using UnityEngine;
using System;
using UnityStandardAssets.Characters.FirstPerson;

public class HallMonitorBehaviour : MonoBehaviour {
	
	/// <summary>
	/// Seconds to idle at each reached point; waittime counts up toward it and is reset to 0
	/// whenever a new point is chosen.
	/// </summary>
	[SerializeField] public float WaitForSecond;
	
	[SerializeField] public Transform PointsArray;
	
	private NavMeshAgent _agent;
	
	private Animator _anim;
	
	/// <summary>
	/// Current destination that LateUpdate measures arrival against. Talk sets it to the current
	/// position, so the NPC counts as arrived and idles only for whatever wait time remains.
	/// </summary>
	private Vector3 point;
	
	private State _currentState;
	
	private NavMeshPath _path;
	
	private GameObject CurrentObject;
	private float waittime;
	
	public bool hasEnteredPrinicpleOffice;
	
	public bool playerDetected;
	

	public enum State
	{
		idle,
		walk,
		run
	}
	
	
	
	/// <summary>
	/// Components are cached in Awake so that Start, which calls SetWalk and uses _anim and _agent,
	/// finds them set.
	/// </summary>
	void Awake()
	{
		hasEnteredPrinicpleOffice = false;
		playerDetected = false;
		point = Vector3.zero;
		_path = new NavMeshPath();
		_agent = GetComponent<NavMeshAgent>();
		_anim = GetComponent<Animator>();
	}
	
	
	
	void Start()
	{
		
		
		// NavMeshAgent angular speed is in degrees per second.
		_agent.angularSpeed = 300;
		SetWalk();
		
		
		
		SetNextPoint();
	}
	
	/// <summary>
	/// The "motion" float is 0 for idle, 1 for walk and 2 for run, paired with agent speeds 0, 1.8
	/// and 3; only SetIdel re-fetches a missing Animator.
	/// </summary>
	public void SetIdel()
	{
		
		
		_currentState = State.idle;
		
		if (!_anim)
		{
			_anim = GetComponent<Animator>();
		}
		
		_anim.SetFloat("motion", 0f);
		_agent.speed = 0f;
	}
	
	public void SetWalk()
	{
		
		
		_currentState = State.walk;
		_anim.SetFloat("motion", 1);
		
		_agent.speed = 1.8f;
	}
	
	public void SetRun()
	{
		
		_currentState = State.run;
		_anim.SetFloat("motion", 2);
		
		_agent.speed = 3f;
	}
	
	void MoveToPoint(Vector3 point)
	{
		_agent.SetDestination(point);
		
	}
	
	void SetNextPoint()
	{
		SetWalk();
		if (PointsArray != null)
		{
			// With int arguments Random.Range excludes the upper bound, so three children give
			// index 0, 1 or 2; the route needs at least one child.
			point = PointsArray.GetChild(UnityEngine.Random.Range(0, PointsArray.childCount)).position;
			MoveToPoint(point);
		}
		else
		{
			point = FindPoint();
			MoveToPoint(point);
		}
		// Resetting waittime gives every new point a full WaitForSecond pause.
		waittime = 0f;
	}
	
	void LateUpdate()
	{
		// The NPC turns toward the player only while idle and while the player is inside its
		// trigger.
		if (_currentState == State.idle && CurrentObject != null)
		{
			LookRotation(CurrentObject.transform);
		}
		if (!playerDetected)
		{
			// Arrival means within 1 world unit of point. For example, with WaitForSecond at 3 and
			// 60 fps, the NPC idles for about 180 frames before moving on.
			if (Vector3.Distance(transform.position,point) < 1)
			{
				
				if (waittime < WaitForSecond)
				{
					
					waittime += Time.deltaTime;
					SetIdel();
					// Returning here skips the no-path check below while the NPC is still waiting.
					return;
				}
				
				else
				{
					// After the office has been entered, the NPC stays at its last point instead
					// of patrolling on.
					if (!hasEnteredPrinicpleOffice)
					{
						SetNextPoint();
					}
					
				}
			}
			//If for some reason NPC has no path
			if (!_agent.hasPath)
			{
				if (!hasEnteredPrinicpleOffice)
				{
					SetNextPoint();
				}
			}
		}
		
	}
	
	
	public void ChangePathArray(string path)
	{
		
		// Routes are looked up among the children of this object's parent, and any unknown name
		// falls back to NormalPath. If the named child is absent, FindChild gives null, so
		// SetNextPoint uses FindPoint instead.
		Transform basepath = transform.parent;
		
		switch(path)
		{
			
		case "normal":
			PointsArray = basepath.FindChild("NormalPath");
			SetNextPoint();
			break;
			
		case "principle Office":
			PointsArray = basepath.FindChild("PrincipleOfficepath");
			SetNextPoint();
			break;
			
		case "BellRingedPath":
			PointsArray = basepath.FindChild("BellRingedPath");
			SetNextPoint();
			break;
			
		default:
			PointsArray = basepath.FindChild("NormalPath");
			SetNextPoint();
			break;
			
		}
		
	}
	
	public void SetCurrentObject(GameObject currObj)
	{
		CurrentObject = currObj;
		
	}
	
	public void Talk()
	{
		
		point = transform.position;
		SetIdel();
		
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if (other.gameObject.CompareTag("Player"))
		{
			CurrentObject = other.gameObject;
			
		}
		
		if (other.gameObject.CompareTag("NPC"))
		{
			
		}
		
		// Walking into an OpenItem sets its OpenBehaviour.open flag.
		if (other.gameObject.CompareTag("OpenItem"))
		{
			
			other.gameObject.GetComponent<OpenBehaviour>().open = true;
			
		}
		
		
		
		// Entering PrincipleRoomTrigger ends patrolling, deactivates the DetectionTrigger found
		// and sets the player's local yaw to 60 degrees.
		if (other.gameObject.name.Equals("PrincipleRoomTrigger"))
		{
			hasEnteredPrinicpleOffice = true;
			FindObjectOfType<DetectionTrigger>().gameObject.SetActive(false);
			
			GameObject.FindGameObjectWithTag("Player").transform.localEulerAngles = new Vector3(0, 60f, 0);


				
			return;
		}

	}
	
	
	void OnTriggerExit(Collider other)
	{
		
		if (other.gameObject.CompareTag("Player"))
		{
			CurrentObject = null;
		}
	}
	
	/// <summary>
	/// Range(0,3) returns 0, 1 or 2, so one roll in three picks a random negative reply. Otherwise
	/// the player's number indexes the positive replies directly and must lie within that list;
	/// with a single negative reply, randm stays 0.
	/// </summary>
	public void Greet_Reply(int Random_No_From_Player)
	{
		int total_Count;
		int randm=0;
		
		string Random_Dialog = String.Empty;
		Dialouges.Data NPC_String= SingletonForScripts<ChatManager>.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;
		if(UnityEngine.Random.Range(0,3) .Equals(0))
		{
			total_Count = NPC_String.Greet_Negative_Replies.Count;
			
			if(total_Count > 1)
			{
				randm = UnityEngine.Random.Range(0,total_Count);
			}
			Random_Dialog = NPC_String.Greet_Negative_Replies[randm].my_Dialouge;
		}
		else
		{
			Random_Dialog = NPC_String.Greet_Positive_Replies[Random_No_From_Player].my_Dialouge;
		}
		GetComponent<LookBehaviour>().LookTowardsPlayer();
		
		SingletonForScripts<ChatManager>.Instance.ShowDialog(transform.gameObject,Random_Dialog,PositionSet.up,3);
	}
	
	/// <summary>
	/// Replies always come from the first Help_Replies entry, using one of its help_String lines at
	/// random.
	/// </summary>
	public void Help_Reply()
	{
		int total_Count;
		int randm=0;
		
		string Random_Dialog = String.Empty;
		Dialouges.Data NPC_String= SingletonForScripts<ChatManager>.Instance.gameObject.GetComponent<Dialouges>().Game_Dialouges;
		total_Count = NPC_String.Help_Replies[0].help_String.Count;
		if(total_Count > 1)
		{
			randm = UnityEngine.Random.Range(0,total_Count);
		}
		Random_Dialog = NPC_String.Help_Replies[0].help_String[randm];
		GetComponent<LookBehaviour>().LookTowardsPlayer();
		SingletonForScripts<ChatManager>.Instance.ShowDialog(transform.gameObject,Random_Dialog,PositionSet.up,3);
		
	}
	
	Vector3 FindPoint()
	{
		// Picks a random point within 10 units in 3D, then SamplePosition snaps it to the nearest
		// NavMesh position within 10 units, restricted to the agent's areas.
		Vector3 direction = UnityEngine.Random.insideUnitSphere * 10f;
		direction += transform.position;
		NavMeshHit _navHit;
		NavMesh.SamplePosition(direction,out _navHit,10,_agent.areaMask);
		return _navHit.position;
	}
	
	public  void LookRotation(Transform target)
	{
		Vector3 targetDir = target.position - transform.position;
		
		// RotateTowards turns at most 2 radians per second toward the target. Because targetDir
		// keeps any height difference, the NPC can also pitch.
		float step = 2f * Time.deltaTime;
		
		Vector3 newDirection = Vector3.RotateTowards(transform.forward,targetDir,step,0.0f);
		transform.rotation = Quaternion.LookRotation(newDirection);
	}
	
}
