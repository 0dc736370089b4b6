/*
 * Drives the player from virtual joystick and button input. Update reads the axes into x (turn)
 * and y (forward) and then calls Move and Rotate, but only while isActive is true and isBusy is
 * false; other scripts set isBusy to freeze the player during tasks. Move applies walk or run
 * speed and gravity through the CharacterController and feeds the animator, and Rotate turns the
 * player. Level 0 also runs a chained tutorial: joystick, then swipe, then run. Health and bully
 * punching are handled here too.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour {
    /// <summary>
    /// Walkspeed and Runspeed are movement speeds; Runspeed also scales turning in Rotate.
    /// </summary>
    public float Walkspeed = 1.5f;
    public float Runspeed = 3.5f;          // How fast the Character moves forward.
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;

    public bool isActive;

    public bool isBusy;

    private bool hasHitBully;


    public bool isRun;
   

    CharacterController CharController;
    Animator ani;
    /// <summary>
    /// x is the turn input, y the forward value (-1..2), and final the smoothed animator "motion"
    /// value.
    /// </summary>
    float x, y, final;

    Vector3 moveDirection = Vector3.zero;

    /// <summary>
    /// Four hits reach zero; see ReduceHealth.
    /// </summary>
    private int health = 4;

    void Start() {
        CharController = GetComponent<CharacterController>();
        ani = GetComponent<Animator>();
        isActive = true;
        isBusy = false;
        hasHitBully = false;

        if(Constants.selectedLevel==0 && !walk_tutorial){
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Level1, true);
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Joystick, true);
		}
		
		if(Constants.selectedLevel==1){
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Level2, true);
		}
		
		// Multiplier applied to y before it drives the animation; Start sets it to 1.
		run=1;

    }

    public void RunOrWalk() {
		if(Constants.selectedLevel==0){
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Run, false);
		}
        isRun = !isRun;
    }
	
	public int run;
	
	bool isRunTutorial;
	bool walk_tutorial;
	
	
    void Update() {

        // If the player falls below y -1, they are put back at height 0 at the same x and z.
        if (transform.position.y < -1) {
            transform.position = new Vector3(transform.position.x,
                                            0,
                                            transform.position.z);
        }
        if (isActive && !isBusy) {

            // The primary Horizontal axis wins; HorizontalMove2 is used only when Horizontal is
            // zero and is scaled down, so 0.5 becomes 0.1 for finer turning.
            if ((ETCInput.GetAxis("Horizontal") > 0f) || (ETCInput.GetAxis("Horizontal") < 0f)) {
                x = ETCInput.GetAxis("Horizontal");
            }
            else if ((ETCInput.GetAxis("HorizontalMove2") > 0f) || (ETCInput.GetAxis("HorizontalMove2") < 0f))
            {
                x = ETCInput.GetAxis("HorizontalMove2");
                x = x / 5;
            }
            else if(ETCInput.GetAxis("HorizontalMove2")==0f && ETCInput.GetAxis("Horizontal") == 0f) {
                x = 0f;
            }
            if ((ETCInput.GetAxis("Vertical") > 0f) || (ETCInput.GetAxis("Vertical") < 0f)) {
                y = ETCInput.GetAxis("Vertical");
            }
            else {
                Button();
            }
            // Any forward input is snapped to full value, 1 when walking or 2 when running, so
            // analog tilt does not vary speed; backward values keep their size.
            if (y > 0f) {
                if (isRun) {
                    y = 2f;
                }
                else {
                    y = 1f;
                }
            }
            Move();
            Rotate();

        }
    }
	
	void OnTriggerEnter(Collider obj)	{
        if(obj.CompareTag("NPC")) {

        }
	}
	
	
	void Button()
	{
        if (ETCInput.GetButton("Up")) {
            if (isRun) {
                y = 2f;
            }
            else {
                y = 1f;
            }
        }
        else {
            y = 0f;
        }
		
	}


    void Move()
    {
        if (CharController.isGrounded)
        {
            // y is 2 when running (for the animation); the speed itself comes from RunToggle.
            moveDirection = new Vector3(0, 0, Mathf.Clamp(y, -1, 1));
            moveDirection = transform.TransformDirection(moveDirection);
			
			// Checked on every grounded frame until WalkTutorialEnd sets walk_tutorial.
			if(!walk_tutorial){
				WalkTutorialEnd();
			}
            if (y > 0f)
            {
                // This call repeats on every grounded frame while moving forward.
                SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.PLAYERRUNSOUND);

                moveDirection *= RunToggle();
            }
            else {
                moveDirection *= RunToggle()  * 0.5f;
            }

            if (Input.GetButton("Jump"))
                moveDirection.y = jumpSpeed;
        }
		MoveAnimation(y*run);
        // Gravity is subtracted every frame. While airborne, moveDirection is not rebuilt, so the
        // fall speed accumulates until the player is grounded again.
        moveDirection.y -= gravity * Time.deltaTime;


       CharController.Move( moveDirection * Time.deltaTime);

    }



    void Rotate()
    {
		SwipTutorialEnd();
        // Adds x × Runspeed / 1.2 degrees of yaw per frame; full stick with Runspeed 3.5 gives
        // about 2.92 degrees.
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + x * Runspeed / 1.2f , 0);
    }


    void MoveAnimation(float value)
    {
        // Eases the animator value toward the target: at 60 fps it moves about 6.7% of the
        // remaining gap each frame.
        final = Mathf.Lerp(final, value, Time.deltaTime * 4);
        ani.SetFloat("motion", final);
        RayCastHit();
    }

    /// <summary>
    /// Picks the speed factor used in Move from the run toggle.
    /// </summary>
    float RunToggle() {
        if (isRun) {
            return Runspeed;
        }
        else {
            return Walkspeed;
        }
    }

    /// <summary>
    /// Same toggle as RunOrWalk but without hiding the run tutorial.
    /// </summary>
    public void ToggleRun() {
        isRun = !isRun;
    }

   
    void WalkTutorialEnd() {

       if(Constants.selectedLevel==0) {
            if (y > 0.5f) {

               SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Joystick, false);
				walk_tutorial=true;
				SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.swipe, true);
                
           }
       }
    }
	/// <summary>
	/// Hides the swipe hint whenever a strong turn (|x| &gt; 0.5) is made on level 0; the Run hint
	/// is shown only the first time.
	/// </summary>
	void SwipTutorialEnd() {
		
		if(Constants.selectedLevel==0) {
            if (x > 0.5f || x<-0.5f) {
				SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.swipe, false);	
				
				
				if(Constants.selectedLevel==0 && !isRunTutorial){
					isRunTutorial=true;
					SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Run, true);
				}
            }
        }
    }

    void RayCastHit() {
        RaycastHit hit;
        // Looks for ground within 2 units below. On layer 0 the animator plays at full speed, on
        // any other layer at 0.9; with no hit, the speed is left unchanged.
        if (Physics.Raycast(transform.position, Vector3.down, out hit,2)) {

            if (hit.collider.gameObject.layer == 0) {
                ani.speed = 1;
            }
            else {
                ani.speed = 0.9f;
            }

        }
    }



    /// <summary>
    /// Health keeps dropping below zero, so the fourth hit and every later hit call TaskFail.
    /// </summary>
    public void ReduceHealth() {
        health--;
        GetComponent<Animator>().SetTrigger("hit");

        if (health <= 0) {
            FindObjectOfType<QuestSystem>().TaskFail();
        }
    }


    public void HitBully() {

        GetComponent<Animator>().SetTrigger("punch");

        // Checks every collider within 1 unit. Each NPC-tagged collider there must have an
        // AnimalBehaviour.
        Collider[] cols= Physics.OverlapSphere(transform.position, 1f);

        // The punch animation always plays, but only the first call that finds a bully deals hits;
        // all bullies in range during that call are hit, because the loop continues after the flag
        // is set.
        if(!hasHitBully){
            foreach(Collider col in cols) {

                if (col.gameObject.CompareTag("NPC") && col.gameObject.GetComponent<AnimalBehaviour>().isBully) {
                    hasHitBully = true;
                    col.gameObject.GetComponent<AnimalBehaviour>().hit_it();

                    if(FindObjectOfType<CafeteriaLevel>()){
                        FindObjectOfType<TalkingBehaviour>().HelpIndex=1;
                    }
                }
            }
        }
    }
}
