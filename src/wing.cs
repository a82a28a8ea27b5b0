/*
 * Keeps a wing object 3 units above the object named Player each frame and spins it through its
 * Rigidbody, faster while Space is held.
 */
using UnityEngine;

public class wing : MonoBehaviour
{
    GameObject player;
    Vector3 vheight;
    Vector3 m_EulerAngleVelocity;
    Vector3 m_EulerAngleVelocityhover;
    Rigidbody rb;
    void Start()
    {
        player = GameObject.Find("Player");
        vheight = new Vector3(0, 3f, 0);
        m_EulerAngleVelocity = new Vector3(0, 1000f, 100);
        m_EulerAngleVelocityhover = new Vector3(0, 400f, 400);
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = player.transform.position + vheight;
        if (Input.GetKey(KeyCode.Space))
        {
            // Scaling the degrees-per-second vector by deltaTime keeps the spin rate
            // frame-independent, e.g. 1000 about y turns 20 degrees in a 0.02 s frame.
            Quaternion deltaRotation = Quaternion.Euler(m_EulerAngleVelocity * Time.deltaTime);
            rb.MoveRotation(rb.rotation * deltaRotation);
        }
        else
        {
            Quaternion deltaRotation = Quaternion.Euler(m_EulerAngleVelocityhover * Time.deltaTime);
            rb.MoveRotation(rb.rotation * deltaRotation);
        }
    }
}
