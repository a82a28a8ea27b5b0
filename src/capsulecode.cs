/*
 * Handles a missile's hits by the tag its spawner gave it: player missiles disable a live enemy
 * for 100 points, enemy missiles cost the player one life, and any missile below height 2 is
 * removed.
 */
using UnityEngine;

public class capsulecode : MonoBehaviour

{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y < 2)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Respawn") & tag == "playermissile")
        {
            // The disabled check stops a falling enemy from scoring twice; the missile survives
            // hits on enemies already disabled.
            if (!col.gameObject.GetComponent<enemyai>().disabled) {
                Playermovement.score += 100;
                col.gameObject.GetComponent<enemyai>().disabled = true; 
                col.gameObject.GetComponent<AudioSource>().Play();
                GameObject.Find("Player").GetComponent<Playermovement>().textchanged(); 
                Destroy(gameObject);
            }
        } else if (col.gameObject.CompareTag("Player") && tag == "enemymissile")
        {
            col.gameObject.GetComponent<AudioSource>().Play();
            col.gameObject.GetComponent<Playermovement>().lives -= 1;
            col.gameObject.GetComponent<Playermovement>().textchanged();
            Destroy(gameObject);
        }
    }

}
