/*
 * Keeps the camera orbiting the player: eye is its offset from the player and at its view
 * direction, both rotated by mouse movement and scaled by the player's x scale each frame. Update
 * builds a pose from yaw and pitch together, then falls back to yaw alone when the pitch leaves
 * the allowed band.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public GameObject player;
    public float horizontalSpeed = 2.0F;
    public float verticalSpeed = 2.0F;

    Vector3 at;
    Vector3 eye;
    float atScale;
    float eyeScale;

	void Start () {

        Cursor.visible = false;

        eye = new Vector3(-2.0F, 2.0F, 0.0F);
        at = new Vector3(4.0F, -2.0F, 0.0F);
        eyeScale = eye.magnitude;
        atScale = eye.magnitude;
        transform.position = eye;
        transform.rotation = Quaternion.LookRotation(at);

	}

    void Update() {

        // Both vectors are renormalized before scaling, so a growing player pushes the camera out
        // without the length compounding from frame to frame.
        at = at.normalized * atScale * player.transform.localScale.x;
        eye = eye.normalized * eyeScale * player.transform.localScale.x;

        Vector3 oldTPosition = transform.position;
        Quaternion oldTRotation = transform.rotation;
        Vector3 oldEye = eye;
        Vector3 oldAt = at;

        float h = horizontalSpeed * Input.GetAxis("Mouse X");
        float v = verticalSpeed * Input.GetAxis("Mouse Y");

        // Splits vertical mouse tilt between world X and Z by the current yaw: at yaw 0 it all
        // goes about X, at yaw 90 all about Z.
        float cos = Mathf.Cos(transform.eulerAngles.y * Mathf.PI / 180.0F);
        float sin = Mathf.Sin(transform.eulerAngles.y * Mathf.PI / 180.0F);

        eye = Quaternion.Euler(-v * cos, h, v * sin) * eye;
        at = Quaternion.Euler(-v * cos, h, v * sin) * at;

        transform.position = eye + player.transform.position;
        transform.rotation = Quaternion.LookRotation(at);
    
        // eulerAngles.x lies in [0,360), so this rejects more than 80 degrees down or 15 degrees
        // up (345 reads as -15). The saved pose is restored and only the horizontal turn is
        // applied.
        if (80 < transform.eulerAngles.x && transform.eulerAngles.x < 345) {
            eye = oldEye;
            at = oldAt;
            transform.position = oldTPosition;
            transform.rotation = oldTRotation;

            eye = Quaternion.Euler(0, h, 0) * eye;
            at = Quaternion.Euler(0, h, 0) * at;
            transform.position = eye + player.transform.position;
            transform.rotation = Quaternion.LookRotation(at);
        }

    }

}
