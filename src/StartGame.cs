using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Any key enables movement and spawning, then this start screen object is hidden so it
        // stops polling.
        if(Input.anyKey)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().enabled = true;
            GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>().enabled = true;
            gameObject.SetActive(false);
        }
    }


}
