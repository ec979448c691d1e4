/*
 * Eases the orthographic size of the camera on the object named "GameCamera" toward a target that
 * grows with this object's horizontal speed, and falls back to defaultCamSize below garbebexSpeed.
 * It also draws debug labels with velocity and camera size.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public Camera characterCamera;
    /// <summary>
    /// Fraction of the remaining gap closed each Update; 0.01 closes 1% per frame, so the speed of
    /// the zoom depends on frame rate.
    /// </summary>
    public float interp = 0.01f;
    public float defaultCamSize = 7f;
    public float garbebexSpeed;

    // Debug text color
    public bool GUIColorWhite;
    private Rigidbody2D rb;
    private float camSize;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Replaces any camera set in the inspector, and throws if no object named "GameCamera"
        // exists.
        characterCamera = GameObject.Find("GameCamera").GetComponent<Camera>();
    }
    void OnGUI()
    {
        if (GUIColorWhite)
        {
            GUI.color = Color.white;
        }
        else
        {
            GUI.color = Color.black;
        }
        GUI.Label(new Rect(10, 220, 400, 20), "Garbebex XVelo: " + rb.velocity.x);
        GUI.Label(new Rect(10, 240, 400, 20), "Cam Size: " + characterCamera.orthographicSize);
        GUI.Label(new Rect(10, 280, 400, 20), "Velo Magnitude: " + rb.velocity.magnitude);
    }

    void Update()
    {
        // At exactly garbebexSpeed the target equals defaultCamSize, so switching between the two
        // branches causes no jump.
        if (Mathf.Abs(rb.velocity.x) >= garbebexSpeed)
        {
            // The size grows 1 unit per unit of horizontal speed above garbebexSpeed. For example,
            // garbebexSpeed 5, default 7 and |vx| 8 give a target of 10.
            camSize = defaultCamSize + (Mathf.Abs(rb.velocity.x) - garbebexSpeed);
            characterCamera.orthographicSize = Mathf.Lerp(characterCamera.orthographicSize, camSize, interp);
        }
        else
        {
            characterCamera.orthographicSize = Mathf.Lerp(characterCamera.orthographicSize, defaultCamSize, interp);
        }
    }
}
