/*
 * Steers an enemy by facing a target and pushing forward: away from the player when closer than
 * 70, toward the player while the player's z lies between -1300 and 2000, otherwise toward a
 * random fallback point. It fires at a predicted player position when the cooldown has passed and
 * the player is within 45-degree ballistic range, and climbs or dives when the height gap exceeds
 * heightallowed. Once disabled is set, as capsulecode does on a hit, it is forced down and
 * destroyed below height 17.
 */
using UnityEngine;

public class enemyai : MonoBehaviour
{
    public GameObject playerp;
    public GameObject missl;
    public float misslspeed;
    public float normspeed;
    public float speeden;
    public float heightallowed;
    float randsecs;
    float fireDelta = 1;
    Rigidbody rb;
    float maxrange;
    public float waittime;
    float timer;
    float nextFire;
    Vector3 posest;
    Vector3 fallbackwaypoint;
    float timetaken;
    float playerdistance;
    public bool disabled;
    void Start()
    {
        randsecs = Random.value;
        rb = GetComponent<Rigidbody>();
        fallbackwaypoint = new Vector3(Random.value * 2000 - 1000, 20 + Random.value * 100, Random.value * 1300);
        // Range of a shot fired from heightallowed under g = 9.81; stored but never read.
        maxrange = Mathf.Sqrt(2 * misslspeed / 9.81f * (heightallowed + misslspeed * misslspeed / (2 * 9.81f)));
        
        // Difficulty 1 lengthens the gap between shots from 1 to 1.4 seconds.
        if (generateenemy.difficulty == 1)
        {
            fireDelta = 1.4f;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (!disabled) {
            // Distance is taken from 15 units below the enemy, the same point missiles are spawned
            // from.
            playerdistance = Vector3.Distance(transform.position + new Vector3(0, -15, 0), playerp.transform.position);
            if (playerdistance < 70)
            { 
                // Too close: the enemy faces away from the player and flies that way to open
                // distance.
                transform.LookAt(2 * transform.position - playerp.transform.position);
                rb.AddRelativeForce(Vector3.forward * normspeed);
            }
            else if (playerp.transform.position.z > -1300 && playerp.transform.position.z < 2000)
            {

                transform.LookAt(playerp.transform.position);
                rb.AddRelativeForce(Vector3.forward * normspeed);
            }
            else
            {
                transform.LookAt(fallbackwaypoint);
                rb.AddRelativeForce(Vector3.forward * normspeed);
            }
            timer += Time.deltaTime;
            if (timer >= nextFire && playerdistance < ballistic_range(misslspeed, 9.81f, transform.position.y - playerp.transform.position.y))
            {
                // Lead prediction: flight time is distance over missile speed, and the player is
                // assumed to keep its current velocity for that long.
                timetaken = Vector3.Distance(transform.position + new Vector3(0, -15, 0), playerp.transform.position) / misslspeed;
                posest = playerp.transform.position + timetaken * playerp.GetComponent<Rigidbody>().velocity;
                nextFire = timer + fireDelta;
                // Rotating the template before cloning gives the missile the enemy's pitch and
                // yaw, as the player does with its own missiles.
                missl.transform.localEulerAngles = new Vector3(90 + transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
                GameObject rocket = Instantiate(missl, transform.position + new Vector3(0, -15, 0), missl.transform.rotation);
                rocket.tag = "enemymissile";
                rocket.GetComponent<TrailRenderer>().material.color = Color.red;
                rocket.GetComponent<TrailRenderer>().time = 1;
                rocket.SetActive(true);
                Rigidbody missilerb = rocket.GetComponent<Rigidbody>();
                // Turns the predicted point into a vector from the spawn point 15 units below the
                // enemy, so its normalized form is the firing direction.
                posest = posest - transform.position - new Vector3(0, -15, 0);
                if (timetaken > 0.4 && posest.y < 1.5 * (Mathf.Abs(posest.x) + Mathf.Abs(posest.y)))
                {
                    // Raises the aim's vertical part by a random 0 to 50% of its size, e.g. y =
                    // -20 becomes somewhere from -20 to -10.
                    posest.y += Mathf.Abs(posest.y) * (Random.value / 2);
                }
                missilerb.velocity = posest.normalized * misslspeed;
                // Same rebasing as the player's cooldown: nextFire becomes fireDelta and the timer
                // restarts.
                nextFire = nextFire - timer;
                timer = 0.0f;
            }
            if (Mathf.Abs(playerp.transform.position.y - transform.position.y) > heightallowed)
            {
                if (playerp.transform.position.y > transform.position.y)
                {
                    rb.velocity = new Vector3(rb.velocity.x, speeden, rb.velocity.z);
                }
                else if (transform.position.y > 30)
                {
                    rb.velocity = new Vector3(rb.velocity.x, -1 * speeden, rb.velocity.z);
                }
            }
        } else
        {
            // Once disabled there is no steering or firing, only a strong push down until it drops
            // below height 17.
            rb.AddRelativeForce(Vector3.down * speeden * 7);
            if (rb.position.y < 17)
            {
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// Horizontal range of a 45-degree launch from initial_height above the target,
    /// vx/g*(v0y+sqrt(v0y^2+2gh)); e.g. speed 50, g 9.81, height 0 gives vx = v0y of about 35.36
    /// and a range of about 254.8. If the target is so far above that the root is negative, the
    /// result is NaN and the range check fails.
    /// </summary>
    public static float ballistic_range(float speed, float gravity,  float initial_height)
    {
        float inc = (float)(0.25 * Mathf.PI);
        float cosine = Mathf.Cos(inc);
        float sine = Mathf.Sin(inc);
        float vx = speed * cosine;
        float v0y = speed * sine;
        return vx / gravity * (v0y + Mathf.Sqrt(v0y * v0y + 2 * gravity * initial_height));
    }
}
