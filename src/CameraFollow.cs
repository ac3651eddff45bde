using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform playerPosition;
    public Vector3 offset;

    // Update is called once per frame
    void Update()
    {
        // Runs every frame with no smoothing, so the camera keeps a fixed offset from the player
        // until this component is disabled on game over.
        transform.position = playerPosition.position + offset;
    }
}
