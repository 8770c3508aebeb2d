/*
 * Moves an obstacle around the shared circle's centre each frame unless the game is paused. It
 * removes the obstacle once it drifts past the left endpoint and flags damage on its first contact
 * with the man.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private float rot;
    private float speed;
    private float factor;
    private float endpoint;
    void Start()
    {
        rot = 0;
        factor = 0.02f;
        endpoint = -2.1f;
    }

    void Update()
    {
        // Rotation is 0.12 degrees per frame about the z axis, so the angular rate depends on
        // frame rate.
        speed = 0.12f;
        if (!pause_btn.is_pause )
        {
            gameObject.transform.RotateAround(circle.instance.transform.position, Vector3.forward, speed);
                
            if (rot >= 360)
            {
                rot -= 360;
            }           
        }
        if (transform.position.x < endpoint)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "man")
        {
        
            // Disabling the collider stops later contacts with the same ball from raising damage
            // again.
            GetComponent<CircleCollider2D>().enabled = false;
            geometric.is_damage = true;
        }
    }
}
