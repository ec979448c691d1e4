using UnityEngine;

public class CutMouse : MonoBehaviour
{
    bool cutOn;
    // mouse pos from world
    Vector3 oldMouse, currentMouse;

    // This is only to show line where user swipes, does not have any other purpose
    LineRenderer line;

    void Start()
    {
        line = GetComponent<LineRenderer>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            cutOn = true;
            // The cast to Vector2 drops the camera's z, so swipe points lie in the z = 0 plane of
            // the 2D physics.
            oldMouse = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            cutOn = false;
        }
        if (cutOn)
        {
            // raycast to get collider hit object
            currentMouse = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Ray2D ray = new Ray2D(oldMouse, currentMouse - oldMouse);
            // The ray length is the distance the mouse moved this frame, so only the first
            // collider crossed since the last frame is cut.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, (currentMouse - oldMouse).magnitude);
            if (hit.collider != null)
            {
                Chain.CutMe(hit.collider.gameObject); // manager takes care of the rest (remember gameobject having this should have collider attached)
            }
        }
        // only to see swipe line show for intuitiveness for user
        line.SetPosition(0, currentMouse);
        line.SetPosition(1, oldMouse);
        // currentMouse stops updating once the button is up, so both line ends converge to one
        // point.
        oldMouse = currentMouse;
    }
}
