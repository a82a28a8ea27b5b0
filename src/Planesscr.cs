/*
 * Flies a plane that eases toward a fixed far point, respawns as a fresh copy once past x = -4000,
 * and on collision costs the player two lives or destroys the other object.
 */
using UnityEngine;

public class Planesscr : MonoBehaviour
{
    public float speed;
    Vector3 destination;
    // Start is called before the first frame update
    void Start()
    {
        destination = new Vector3(-4300f, 400, 52f);
    }
    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < -4000)
        {
            Instantiate(gameObject, new Vector3(2653, 137, 552), transform.rotation);
            Destroy(gameObject);
        }
        // Each frame covers speed*deltaTime of the remaining gap, so the plane slows as it nears
        // the point, e.g. 1% per frame at speed 0.5 and 0.02 s.
        transform.position = Vector3.Lerp(transform.position, destination, speed*Time.deltaTime);
    }
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            col.gameObject.GetComponent<Playermovement>().lives -= 2;
            col.gameObject.GetComponent<Playermovement>().textchanged();
        }
        else {
            Destroy(col.gameObject);
        }
    }
}
