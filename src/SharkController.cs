/*
 * Moves a rigidbody swimmer from ETCInput controls and the W key, but only while isActive is set.
 * Each physics step raycasts from a point ahead to set moveForward and canForward. It then caps
 * the height at EffectiveHeight and applies thrust or braking in Swim, and pitch and yaw in Turn.
 * Update handles only the Speed button, which switches speed between SwimSpeed and BoostSpeed. The
 * Animator's motion and angle floats and the particle object follow the current state.
 */
using UnityEngine;
public class SharkController : MonoBehaviour {
    private Rigidbody rig;
    private Animator ani;
    public GameObject SpeedPartical;
    private bool isDead;
    public bool isActive;
    public float SwimSpeed;
    public float BoostSpeed;
    public float BoostTimmer;
    public float RotationSpeed;
    public float EffectiveHeight;
    private bool isBoosterOn, moveForward, canForward;
    private float offsetHeight;

    private float speed;
    // Use this for initialization
    void Start () {
        rig = GetComponent<Rigidbody>();
        ani=GetComponent<Animator>();
        // Starts without boost; isBoosterOn defaults to false, so the first Speed press switches
        // to BoostSpeed.
        speed = SwimSpeed;
    }
    void FixedUpdate()
    {
        if(isActive)
        {
            // Runs first so that Swim and Turn read this step's moveForward flag.
            RayCastToCheckGround();
            checkSurface();
            Swim();
            Turn();
        }
    }

    void Update()
    {
        if(isActive)
        {
            // GetButtonDown is true only in the frame of the press, so it is polled in Update, not
            // FixedUpdate, where it could be missed or seen twice.
            if (ETCInput.GetButtonDown("Speed"))
            {
                TogalSpeed();
            }
        }
       
    }
    void Swim()
    {
         if (ETCInput.GetButton("Move") || Input.GetKey(KeyCode.W))
         {
            if(moveForward)
            {
                rig.AddForce(transform.forward * speed, ForceMode.Acceleration);
                // Exact float comparison: the motion value and the particle change only when speed
                // equals one of the two values set by Start or TogalSpeed.
                if (speed == SwimSpeed)
                {
                    ani.SetFloat("motion", 0.5f);
                }
                else if (speed == BoostSpeed)
                {
                    ani.SetFloat("motion", 1.0f);
                    SpeedPartical.SetActive(true);
                }
            }
            else
            {
                Deceleration();
                ani.SetFloat("motion", 0);
                SpeedPartical.SetActive(false);
            }
        }
        else
        {
            Deceleration();
            ani.SetFloat("motion", 0);
            SpeedPartical.SetActive(false);
        }
    }

  
    void Deceleration()
    {
        // Checks each world axis on its own: pushes against the facing when x or z is above 3, and
        // along it when either is below -2.
        if (rig.velocity.x >3||rig.velocity.z>3)
        {
            rig.AddForce(-transform.forward * 100);

        }
        if (rig.velocity.x < -2 || rig.velocity.z < -2)
        {
            rig.AddForce(transform.forward * 100);
        }
        // Because of ||, the whole velocity, y included, is zeroed when either x or z lies in (-3,
        // 3); for example, (10, 0, 1) is zeroed because z is 1.
        if (rig.velocity.x > -3 && rig.velocity.x < 3 || rig.velocity.z > -3 && rig.velocity.z < 3)
        {
            rig.velocity = Vector3.zero;
        }
    }

    void Turn()
    {
        // Clamps before this step's input is applied, so the new pitch can pass the limits until
        // the next step.
        TurnClamp();
        if (ETCInput.GetAxis("Vertical") > 0)
        {
            // Positive Vertical lowers the x euler angle; negative input raises it only while
            // moveForward is true.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x -
                (ETCInput.GetAxis("Vertical") * RotationSpeed * Time.deltaTime), transform.localEulerAngles.y, 0);
            ani.SetFloat("angle", 1);
        }
        else if(ETCInput.GetAxis("Vertical") < 0)
        {
         
            if(moveForward)
            {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x -
                    (ETCInput.GetAxis("Vertical") * RotationSpeed * Time.deltaTime), transform.localEulerAngles.y, 0);
                ani.SetFloat("angle", -1);
            }
        }
        else if (ETCInput.GetAxis("Vertical")==0)
        {
            ani.SetFloat("angle", 0);
        }
        if(ETCInput.GetAxis("Horizontal")>0)
        {
           
            // Yaw turns at three times RotationSpeed; with RotationSpeed 30 and a 0.02 s physics
            // step, full input adds 1.8 degrees.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y +
                (ETCInput.GetAxis("Horizontal") *RotationSpeed*3* Time.deltaTime),0);
        }
        else if(ETCInput.GetAxis("Horizontal")<0)
        {
           
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y +
                (ETCInput.GetAxis("Horizontal") *RotationSpeed*3 * Time.deltaTime),0);
        }
        else if(ETCInput.GetAxis("Horizontal")==0)
        {
            // With no horizontal input, angular velocity decays toward zero; at a 0.02 s step,
            // each step keeps 96% of it.
            BreakTorque(rig.angularVelocity);
        }
    }
    /**********停止施加的转动**********/
    void BreakTorque(Vector3 value)
    {
        rig.angularVelocity=Vector3.Lerp(value, Vector3.zero, Time.deltaTime*2);
    }
    void ResetRotation(Vector3 value)
    {
        if(!canForward)
        {
            
        }
       
    }

    void TurnClamp()
    {
        // Euler x wraps into [0, 360): values strictly between 270 and 320 become 320, and values
        // between 20 and 60 become 20; for example, 300 becomes 320.
        if (transform.localEulerAngles.x < 320)
        {
            if (transform.localEulerAngles.x > 270)
            {
                transform.localEulerAngles = new Vector3(320, transform.localEulerAngles.y, transform.localEulerAngles.z);
            }
        }

        if (transform.localEulerAngles.x > 20)
        {
            if (transform.localEulerAngles.x < 60)
            {
                transform.localEulerAngles = new Vector3(20, transform.localEulerAngles.y, transform.localEulerAngles.z);
            }
        }
    }

    /// <summary>
    /// isBoosterOn is read before it is inverted, so afterwards it is true exactly when speed is
    /// BoostSpeed.
    /// </summary>
    void TogalSpeed()
    {
        if (isBoosterOn == false)
        {
            speed = BoostSpeed;
        }
        else if (isBoosterOn == true)
        {

            speed = SwimSpeed;
        }
        isBoosterOn = !isBoosterOn;
    }

    void ResetifBelowGround()
    {
        if(transform.localPosition.y<1)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y+2, transform.localPosition.z);
        }
    }

    void RayCastToCheckGround()
    {
        Vector3 downard = transform.TransformDirection(Vector3.down);
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Debug.DrawRay(transform.localPosition+transform.forward*5, downard, Color.red);
        RaycastHit hit;
        // Casts 5 units down from a point 5 units ahead. A ground hit stores the hit height in
        // offsetHeight and clears canForward, and a miss sets canForward; a hit on any other tag
        // leaves both unchanged.
        if(Physics.Raycast(transform.localPosition + transform.forward * 5, downard,out hit,5f))
        {
          
            if(hit.collider.tag=="ground")
            {
               offsetHeight = hit.point.y;
                canForward = false;
            }
        }
        else
        {
            canForward = true;
        }
        Debug.DrawRay(transform.localPosition + transform.forward *5, forward, Color.blue);
        // Casts 10 units forward from the same point; moveForward changes only on a ground hit or
        // a miss, so a hit on any other tag keeps its previous value.
        if (Physics.Raycast(transform.localPosition + transform.forward * 5, forward,out hit,10))
        {
           
            if (hit.collider.tag == "ground")
            {
                moveForward = false;
            }
         
        }
        else
        {
            moveForward = true;
        }
    }

    void checkSurface()
    {
        if (transform.localPosition.y > EffectiveHeight)
        {
            // Only the position is set; the rigidbody's velocity is left as it is.
            transform.localPosition = new Vector3(transform.localPosition.x, EffectiveHeight, transform.localPosition.z);
        }
    }
}
