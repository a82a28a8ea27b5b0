/*
 * Drives the player craft with Rigidbody forces from input, fires missiles on a cooldown and shows
 * lives and the shared static score on UI text. Once lives reach zero it ignores input and pushes
 * the craft down. Below height 10 it shows the exit screen, clears every child of the object named
 * expendable, hides its parent and the score canvas, resets the counters and deactivates itself.
 * Any script that changes lives or score must call textchanged to refresh the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class Playermovement : MonoBehaviour
{
    //Speed of the object
    public float speed;
    public float speedup;
    public float GravityMultipler;
    public float torque;
    public float maxspeed;
    public float missilespeed;
    public Text livestext;
    public Text scoretext;
    Rigidbody rb;
    public GameObject missl;
    private float nextFire = 0.5f;
    float myTime = 0.0f;
    public float fireDelta = 0.5f;
    bool crashed = false;
    public int lives = 6;
    /// <summary>
    /// Static, so capsulecode adds to it and generateenemy reads it without needing this instance.
    /// </summary>
    public static int score;
    GameObject exitscreen;

    // Start is called before the first frame update
    void Start()
    {
        // Looked up while still active, because GameObject.Find skips inactive objects, and kept
        // so it can be shown after the crash.
        exitscreen = GameObject.Find("Exitscreen");
        exitscreen.SetActive(false);
        score = 0;
        //Getting a handle on the rigidbody component
        rb = GetComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeRotationZ;
        textchanged();
    }

    void FixedUpdate()
    {
        //Hp indicator
        if (lives <= 0)
        {
            lives = 0;
            textchanged();
            crashed = true;
        }
        if (!crashed)
        {
            //Controls
            //Basic movement vertical
            rb.AddForce(transform.forward * Input.GetAxis("Vertical") * speed);

            //Drifting
            rb.AddTorque(transform.up * torque * Input.GetAxis("Horizontal"));

            //Wing effect - takeoff strengthen
            rb.AddTorque(transform.right * torque * Input.GetAxis("Mouse ScrollWheel"));

            //Extra acceleration with space bar
            if (Input.GetKey(KeyCode.Space))
            {
                rb.AddForce(Vector3.up * speedup);
            }

            //Max speed play
            if (rb.velocity.magnitude > maxspeed)
            {
                rb.velocity = rb.velocity.normalized * maxspeed;
            }

            //Stops
            if (Input.GetKey(KeyCode.Z))
            {
                rb.velocity = new Vector3(0f, 0f, 0f);
            }

            myTime = myTime + Time.deltaTime;

            //Missile
            if (Input.GetKey(KeyCode.Mouse0) && myTime > nextFire)
            {
                nextFire = myTime + fireDelta;
                //Can be changed in order to control direction better
                missl.transform.localEulerAngles = new Vector3(90 + transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
                // Instantiate missile
                GameObject rocket = Instantiate(missl, transform.position + new Vector3(0, -1, 0), missl.transform.rotation);
                rocket.tag = "playermissile";
                rocket.SetActive(true);
                // Get the missile Rigidbody component instance
                Rigidbody missilerb = rocket.GetComponent<Rigidbody>();
                missilerb.velocity = rocket.transform.up * missilespeed;
                // Rebasing to zero leaves nextFire equal to fireDelta, so the next shot needs more
                // than fireDelta seconds of held time, e.g. 0.5 s when fireDelta is 0.5.
                nextFire = nextFire - myTime;
                myTime = 0.0F;
            }
        }
        else {
            rb.AddForce(-Vector3.up * speedup);
            if (transform.position.y < 10) {
                exitscreen.SetActive(true);
                foreach (Transform child in GameObject.Find("expendable").transform) {
                    Destroy(child.gameObject);
                }
                transform.parent.gameObject.SetActive(false);
                GameObject.Find("scorecanvas").SetActive(false);
                score = 0;
                crashed = false;
                lives = 12;
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Runs after physics each frame: above height 5 pitch is limited to plus or minus 30 degrees,
    /// lower down it is levelled, and roll is always zeroed.
    /// </summary>
    void LateUpdate() {
        if (transform.position.y > 5)
        {
            transform.localEulerAngles = new Vector3(ClampAngle(transform.localEulerAngles.x, -30, 30), transform.localEulerAngles.y, 0);
        }
        else {
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }

    // angle in degree
    float ClampAngle(float angle, float from, float to)
    {
        // Euler angles come in 0 to 360, so values above 180 are negative tilts, e.g. 320 with
        // from -30 becomes max(320, 330) = 330, and 50 with to 30 becomes 30.
        if (angle < 0) angle = 360 + angle;
        if (angle > 180) return Mathf.Max(angle, 360 + from);
        return Mathf.Min(angle, to);
    }

    public void textchanged()
    {
        livestext.text = "Lives:" + lives;
        scoretext.text = "Score:" + score;
    }
    public void resetobj() {
        lives = 6;
        score = 0;
        textchanged();
    }
} 
