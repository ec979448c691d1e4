/*
 * Runs optional camera and direction experiments on a character found by name. When enabled, each
 * frame it eases the orthographic camera size outward as horizontal speed passes a threshold,
 * pulls it further out while Left Shift is held, and records whether the character last moved
 * right. Chosen mesh renderers are hidden on Start when meshRendererDisableOnStart is set, and
 * again on the first enabled frame regardless of that flag.
 */
using UnityEngine;

public class ExperimentalStuff : MonoBehaviour {

    public bool expEnabled;
    private bool expIInitialized;

    public bool overrideZoom;
    public GameObject garbebex;
    public Camera characterCamera;
    /// <summary>
    /// Horizontal speed at which zooming out begins; below it the camera eases back to
    /// defaultCamSize.
    /// </summary>
    public float garbebexSpeed;
    private Rigidbody2D rb;
    public float defaultCamSize = 7f;
    private float camSize;
    /// <summary>
    /// Fraction of the remaining gap closed each frame, so the easing depends on frame rate: with
    /// 0.01, a size of 7 heading for 10 becomes 7.03 after one frame.
    /// </summary>
    public float interp = 0.01f;

    public bool superSpeedCameraExperiment;
    public float superSpeedZoomOut = 12f;

    /// <summary>
    /// True when the last recorded movement ended at an x equal to or greater than the previous
    /// recorded position.
    /// </summary>
    public bool dirRight;
    private Vector3 prevPos;

    public bool GUIColorWhite;
    public GameObject[] meshRendererDisable;
    public bool meshRendererDisableOnStart;

    private void Start() {
        if (meshRendererDisableOnStart && meshRendererDisable.Length >= 1) {
            for (int i = 0; i < meshRendererDisable.Length; i++) {
                if (meshRendererDisable[i] != null) {
                    if (meshRendererDisable[i].GetComponent<MeshRenderer>()) {
                        meshRendererDisable[i].GetComponent<MeshRenderer>().enabled = false;
                    }
                }
            }
        }
    }

    void Update() {
        if (expEnabled == true) {
            if (expIInitialized == false) {
                // Lookups by name run once, on the first enabled frame. They need objects named
                // exactly "Garbebex_1" and "GameCamera" with a Rigidbody2D and a Camera.
                garbebex = GameObject.Find("Garbebex_1").gameObject;
                rb = garbebex.GetComponent<Rigidbody2D>();
                characterCamera = GameObject.Find("GameCamera").GetComponent<Camera>();
                prevPos = garbebex.transform.position;

                if (meshRendererDisable.Length >= 1) {
                    for (int j = 0; j < meshRendererDisable.Length; j++) {
                        if (meshRendererDisable[j] != null && meshRendererDisable[j].GetComponent<MeshRenderer>())
                            meshRendererDisable[j].GetComponent<MeshRenderer>().enabled = false;
                    }
                }

                expIInitialized = true;
            }

            if (overrideZoom) {
                if (Mathf.Abs(rb.velocity.x) >= garbebexSpeed) { 
                    // Every unit of speed above garbebexSpeed adds one unit of size. With
                    // defaultCamSize 7, garbebexSpeed 5 and velocity x of 8, the target is 7 + (8 - 5)
                    // = 10.
                    camSize = defaultCamSize + ((Mathf.Abs(rb.velocity.x)) - garbebexSpeed);
                    characterCamera.orthographicSize = Mathf.Lerp(characterCamera.orthographicSize, camSize, interp);
                } else {
                    characterCamera.orthographicSize = Mathf.Lerp(characterCamera.orthographicSize, defaultCamSize, interp);
                }
            }

            if (superSpeedCameraExperiment && Input.GetKey(KeyCode.LeftShift)) {
                // Runs after the speed zoom, so while Shift is held this pull, at twice the rate,
                // is applied on top of it in the same frame.
                characterCamera.orthographicSize = Mathf.Lerp(characterCamera.orthographicSize, superSpeedZoomOut, interp * 2f);
            }

            // Direction updates only while the body moves at 0.1 or more, and prevPos advances
            // only then, so after a stop the last direction is kept.
            if (rb.velocity.magnitude >= 0.1f) {
                if (garbebex.transform.position.x >= prevPos.x) {
                    dirRight = true;
                } else {
                    dirRight = false;
                }

                prevPos = garbebex.transform.position;
            }
        }
    }
}
