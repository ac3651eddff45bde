using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour
{
    public GameObject[] obstacles;
    public bool playerAlive = true;
    public float spawnDelay = 1f;
    private Text score;
    private int higherEnd = 3;
    public Vector3 offset;
    private int lowerEnd = 1;

    // Start is called before the first frame update
    void Start()
    {
        score = GameObject.FindGameObjectWithTag("Score").GetComponent<Text>();
        //We call the couroutine function, we want to spawn obstacles
        StartCoroutine(waitSpawn());
    }

    // Update is called once per frame
    void Update()
    {
        //based on the score, make more obstacles available so it looks harder.
        if (int.Parse(score.text) > 100)
        {
            higherEnd = 7;
        }
        if (int.Parse(score.text) > 200)
        {
            lowerEnd = 4;
            higherEnd = 9;
        }
        if (int.Parse(score.text) > 300)
        {
            higherEnd = obstacles.Length;
        }

        //we change the position to be in front of the player all the time
        Vector3 playerPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
        transform.position = new Vector3(0, 1, playerPosition.z) + offset;
    }

    
    //This function waits a certain amount of seconds and then spaenws an object from the array
    IEnumerator waitSpawn()
    {
        //Wait before spawning to avoid collision with player.
        yield return new WaitForSeconds(spawnDelay);
        // The loop checks playerAlive only between spawns, so one more obstacle can appear after
        // death.
        while(playerAlive)
        {
            // The int Random.Range excludes the upper bound, so index 0 is never spawned and
            // obstacles needs at least 9 entries before the score reaches 200.
            int random = Random.Range(lowerEnd, higherEnd);
            Instantiate(obstacles[random], transform.TransformPoint(0,0,0), gameObject.transform.rotation);
            yield return new WaitForSeconds(spawnDelay);

        }
        
    }
}
