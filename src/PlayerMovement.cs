/*
 * Each physics step pushes the rigidbody forward, and adds sideways velocity while d or a is held.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{

    public Rigidbody rb;
    public float forwardSpeed = 6000f;
    public float sidewaySpeed = 400f;
    private Transform playerTransform;

    void FixedUpdate()
    {
        rb.AddForce(0, 0, forwardSpeed * Time.deltaTime);

        if (Input.GetKey("d"))
        {
            // VelocityChange ignores mass, unlike the forward push.
            rb.AddForce(sidewaySpeed * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
        }

        if (Input.GetKey("a"))
        {
            rb.AddForce(-sidewaySpeed * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
        }


    }
}
