/*
 * Spawns enemy copies near the player every waittime plus up to 2 s of jitter, while fewer than
 * maxenemies objects tagged Respawn exist. Each time the shared score equals difficultyboost, the
 * cap grows by one and the threshold by 200, up to maxmaxenemies.
 */
using UnityEngine;

public class generateenemy : MonoBehaviour
{
    public GameObject playerp;
    public GameObject enemy;
    public int maxenemies = 4;
    int maxmaxenemies = 12;
    float waittime = 12f;
    float timer;
    float randsecs;
    public int difficultyboost = 200;
    public static int difficulty;
    void Start()
    {
        randsecs = Random.value * 2;
        // Default interval is 4 s; difficulty 1 spaces spawns to 6 s and caps enemies at 8.
        waittime = 4;
        if (difficulty == 1)
        {
            maxmaxenemies = 8;
            waittime = 6f;
        }
    }
    public void setdiff()
    {
        difficulty = 1;
    }
    public void resettimer()
    {
        timer = 0.0f;
    }
    // Update is called once per frame
    void Update()
    {
        if (Playermovement.score == difficultyboost)
        {
            if (maxenemies < maxmaxenemies)
            {
                Debug.Log("maxenemies were changed rn");
                maxenemies += 1;
                difficultyboost += 200;
            }
        }

        timer += Time.deltaTime;
        if (timer >= waittime + randsecs)
        {
            if (GameObject.FindGameObjectsWithTag("Respawn").Length < maxenemies) {
                // Subtracting keeps leftover time; while the cap is full the timer keeps growing,
                // so a spawn follows as soon as one enemy is gone.
                timer = timer - waittime - randsecs;
                GameObject fly = Instantiate(enemy, playerp.transform.position + new Vector3(150f - Random.value * 100, Random.value * 30, 150f - Random.value * 100), Quaternion.identity);
                fly.tag = "Respawn";
                fly.SetActive(true);
                // Parenting under expendable lets the player's crash reset clear all enemies at
                // once.
                fly.transform.parent = enemy.transform.parent.gameObject.transform.Find("expendable");
                randsecs = Random.value * 2;
            }
        }
    }
}
