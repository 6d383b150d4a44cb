/*
 * Steers one roaming object on the XZ plane: at Start it picks at random between heading straight
 * ahead and cycling through ten random waypoints, and in both modes it flees when the
 * Player-tagged object comes within 3 units. Update moves it, pins y to 0, reflects its heading
 * off the square of half-width limits, and applies a heading copied from an Enemy collision.
 * Touching the player destroys it, and staying against an Obstacle turns it away. Velocity is only
 * set through forward(), which aims it along the current yaw.
 */
using UnityEngine;

public class TearController : MonoBehaviour {

    public float speed;
    public float rotationSpeed;
    public int limits;
    public float delta;

    Rigidbody rb;
    Quaternion qt;

    int mode; //0: frente 1: path

    bool inEscape;

    Vector3[] points;
    int iPoints;
    /// <summary>
    /// Yaw to adopt on the next Update; -1 means none, a value eulerAngles.y never takes since it
    /// lies in [0,360).
    /// </summary>
    float collisionAngle;

    AudioSource audioSource;

    GameObject Obake;

    void Start()
    {

        collisionAngle = -1;
        rb = GetComponent<Rigidbody>();
        mode = Random.Range(0, 2);
        inEscape = false;

        points = new Vector3[10];
        for (int i = 0; i < points.Length; i++)
        {
            // Waypoints lie within a circle of radius limits-1 on XZ, one unit inside the
            // boundary.
            points[i] = XZVector3(Random.insideUnitSphere *(limits - 1));
        }

        audioSource = GetComponent<AudioSource>();
        Obake = GameObject.FindGameObjectWithTag("Player");

        // Lowers speed by up to a fifth at random; e.g. 5 becomes something from 4 to 5.
        speed -= Mathf.Abs(Random.value * speed / 5.0f);

    }

    void Update()
    {

        if (mode == 0)
            moveForward();
        else
            path();

        transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        // Crossing an X wall puts it delta back inside and negates yaw, which flips the x part of
        // the heading (sin yaw) and keeps the z part; the Z walls use 180 minus yaw to flip z
        // instead.
        if (transform.position.x > limits)
        {
            transform.position = new Vector3(limits - delta, transform.position.y, transform.position.z);
            qt = Quaternion.Euler(0, -transform.eulerAngles.y, 0);
            transform.rotation = qt;
        }
        if (transform.position.x < -limits)
        {
            transform.position = new Vector3(-limits + delta, transform.position.y, transform.position.z);
            qt = Quaternion.Euler(0, -transform.eulerAngles.y, 0);
            transform.rotation = qt;
        }
        if (transform.position.z > limits)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, limits - delta);
            qt = Quaternion.Euler(0, 180 - transform.eulerAngles.y, 0);
            transform.rotation = qt;
        }
        if (transform.position.z < -limits)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -limits + delta);
            qt = Quaternion.Euler(0, 180 - transform.eulerAngles.y, 0);
            transform.rotation = qt;
        }

        // Runs after the wall checks, so a collision heading overrides a bounce in the same frame.
        if (collisionAngle != -1)
        {
            transform.rotation = Quaternion.Euler(0, collisionAngle, 0);
            collisionAngle = -1;
        }

    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }

        if (other.gameObject.tag == "Enemy")
        {
            collisionAngle = other.transform.eulerAngles.y;
            audioSource.Play();
        }

        
    }

    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.tag == "Obstacle")
        {
            // Cross of the heading (sin yaw, 0, cos yaw) with the direction to the obstacle:
            // positive y means it lies to the right, so turn left. E.g. heading +Z with the
            // obstacle at +X gives +1.
            float cross = Vector3.Cross(new Vector3(Mathf.Sin(transform.eulerAngles.y * Mathf.PI / 180.0F), 0, Mathf.Cos(transform.eulerAngles.y * Mathf.PI / 180.0F)),
            XZVector3(other.gameObject.transform.position - transform.position)).y;

            if (cross > 0)
                turnLeft();
            else
                turnRight();
            forward();
        }
    }

    void stop()
    {
        rb.velocity = Vector3.zero;
    }

    void forward()
    {
        stop();
        // Starts from local +X and rotates by yaw minus 90, giving speed along the facing; at yaw
        // 0 the velocity points to +Z.
        rb.velocity += new Vector3(1, 0, 0);
        rb.velocity = rb.velocity.normalized * speed;
        rb.velocity = Quaternion.Euler(0, transform.eulerAngles.y - 90, 0) * rb.velocity;
    }

    void turnLeft()
    {
        transform.rotation *= Quaternion.Euler(new Vector3(0, -1, 0) * rotationSpeed);
    }
    void turnRight()
    {
        transform.rotation *= Quaternion.Euler(new Vector3(0, 1, 0) * rotationSpeed);
    }

    void moveToward(Vector3 point)
    {
        // Within 0.5 units the waypoint counts as reached and the index wraps through the ten
        // points.
        if (Vector3.Distance(XZVector3(transform.position), XZVector3(point)) > 0.5f)
        {
            // Turns one rotationSpeed step per frame using the same side test as obstacle
            // avoidance with the sign reversed, so it turns toward the target.
            if (Mathf.Abs(transform.eulerAngles.y - angleXZVector3(point - transform.position)) > 0)
            {
                float cross = Vector3.Cross(new Vector3(Mathf.Sin(transform.eulerAngles.y * Mathf.PI / 180.0F), 0, Mathf.Cos(transform.eulerAngles.y * Mathf.PI / 180.0F)), XZVector3(point - transform.position)).y;
                if (cross < 0)
                    turnLeft();
                else
                    turnRight();
                forward();
            }
        }
        else
        {
            iPoints++;
            iPoints = iPoints % points.Length;
        }
    }

    void runAway()
    {
        if (Vector3.Distance(XZVector3(transform.position), XZVector3(Obake.transform.position)) < 3)
        {
            inEscape = true;
            // The target is the player's position mirrored through this object; e.g. self at the
            // origin and player at (2,0,0) gives (-2,0,0).
            moveToward(XZVector3(transform.position + (transform.position - Obake.transform.position)));
        }
        else
            inEscape = false;
    }

    void path()
    {
        // Fleeing takes priority; the waypoint is pursued only when runAway did not steer.
        runAway();
        if (!inEscape)
            moveToward(points[iPoints]);
    }

    void moveForward()
    {
        runAway();
        if (!inEscape) forward();
    }

    float angleBetweenVector3(Vector3 a, Vector3 b)
    {
        float cross = Vector3.Cross(a, b).y;
        // Vector3.Angle is unsigned, 0 to 180; the cross sign turns it into a clockwise angle in
        // [0,360) that matches eulerAngles.y, e.g. +X measured from +Z gives 90.
        if (cross < 0) return 360 - Vector3.Angle(a, b);
        else return Vector3.Angle(a, b);
    }

    float angleXZVector3(Vector3 v) { return angleBetweenVector3(Vector3.forward, new Vector3(v.x, 0, v.z)); }

    Vector3 XZVector3(Vector3 v) { return new Vector3(v.x, 0, v.z); }
}
