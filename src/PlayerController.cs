/*
 * Drives the player's Rigidbody from the keyboard each frame: w/s and q/e set a velocity relative
 * to the heading, a/d turn, and position is clamped to a square of half-width limits. i/k and
 * Enemy hits change the scale that CameraController reads for its distance, and left shift doubles
 * speed.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public int speed, rotationSpeed, limits;
    Rigidbody rb;
    Quaternion qt;
    AudioSource audioSource;

    int oldSpeed;

    // Use this for initialization
    void Start ()
    {

        rb = GetComponent<Rigidbody>();
        // A starting yaw of 90 makes the local +X movement axis in Update match world +X; qt then
        // accumulates the turns.
        qt = Quaternion.Euler(0, 90, 0);
        rb.rotation = qt;
        audioSource = GetComponent<AudioSource>();

        oldSpeed = speed;
    }
	
	// Update is called once per frame
	void Update ()
    {

        // Velocity is rebuilt from zero each frame, so with no key held the normalized zero vector
        // keeps the player still.
        rb.velocity = Vector3.zero;

        if (Input.GetKey("w"))
            rb.velocity += new Vector3(1, 0, 0);

        if (Input.GetKey("s"))
            rb.velocity += new Vector3(-1, 0, 0);

        if (Input.GetKey("q"))
            rb.velocity += new Vector3(0, 0, 1);

        if (Input.GetKey("e"))
            rb.velocity += new Vector3(0, 0, -1);

        // Normalizing keeps diagonal input (w plus q) at the same speed as a single key; rotating
        // by yaw minus 90 turns the +X base direction into the facing direction.
        rb.velocity = rb.velocity.normalized * speed;
        rb.velocity = Quaternion.Euler(0, transform.eulerAngles.y - 90, 0) * rb.velocity;

        if (Input.GetKey("a"))
            qt *= Quaternion.Euler(new Vector3(0, -1, 0) * rotationSpeed);

        if (Input.GetKey("d"))
            qt *= Quaternion.Euler(new Vector3(0, 1, 0) * rotationSpeed);

        rb.rotation = qt;

        // Each axis is clamped separately to [-limits, limits], so the playable area is a square.
        if (transform.position.x > limits)
            transform.position = new Vector3(limits, transform.position.y, transform.position.z);
        if (transform.position.x < -limits)
            transform.position = new Vector3(-limits, transform.position.y, transform.position.z);
        if (transform.position.z > limits)
            transform.position = new Vector3(transform.position.x, transform.position.y, limits);
        if (transform.position.z < -limits)
            transform.position = new Vector3(transform.position.x, transform.position.y, -limits);

        if (Input.GetKey("i"))
            transform.localScale += Vector3.one * 0.1f;

        if (Input.GetKey("k"))
            if (transform.localScale.x > 1) transform.localScale -= Vector3.one * 0.1f;

        // oldSpeed keeps the Start value, so sprinting doubles the base speed instead of
        // compounding.
        if (Input.GetKey("left shift")) speed = 2 * oldSpeed;
        else speed = oldSpeed;

    }

    private void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.tag == "Enemy")
        {
            audioSource.Play();
            // Each Enemy contact grows the player by 0.1 on every axis.
            transform.localScale += Vector3.one * 0.1f;
        }
        
    }
    
}
