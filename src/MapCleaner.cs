using UnityEngine;

public class MapCleaner : MonoBehaviour
{
    public Vector3 offset;
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = player.transform.position + offset;
    }

    /// <summary>
    /// This object follows the player at an offset, so obstacles the player has passed are
    /// destroyed when they reach this trigger.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Obstacle")
        {
            Debug.Log("hit");
            Destroy(other.gameObject);
        }
    }

}
