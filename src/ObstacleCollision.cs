using UnityEngine;

public class ObstacleCollision : MonoBehaviour
{
    public GameObject canvas;

    /// <summary>
    /// Only collisions with objects tagged Obstacle end the run; ground and other contacts are
    /// ignored.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Obstacle")
        {
            //Fidn the player, find its movement component and disable it
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().enabled = false;
            //Find the camera, find its follow component and disable it
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>().enabled = false;
            //Find the obstacle spawner finciton and turn off the boolean.
            GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>().playerAlive = false;
            //Activate the game over text object.
            canvas.SetActive(true);
        }
    }
}
