using UnityEngine;

public class GameManager : MonoBehaviour
{
    private GameObject player;
    public GameObject canvas;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Falling below y 0 counts as falling off the map; this runs every frame after that, so
        // the canvas and flags are set again each frame.
        if (player.transform.position.y < 0)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().enabled = false;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>().enabled = false;
            GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>().playerAlive = false;
            canvas.SetActive(true);
        }
    }
}
