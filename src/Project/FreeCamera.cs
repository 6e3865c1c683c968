/*
 * Orbits the camera around pivotPoint while the left button is held and moves it toward or away
 * from the point with the right button. Both follow the mouse's movement since the last frame.
 */
using UnityEngine;

public class FreeCamera : MonoBehaviour
{
    public Vector3 pivotPoint;
    public Vector2 MinMaxDistance;

    public float rotationSpeed = 0.3f;
    public float zoomSpeed = 0.005f;

    private Vector3 lastMousePosition;

    private void Update()
    {
        Vector3 delta = Input.mousePosition - lastMousePosition;
        lastMousePosition = Input.mousePosition;

        if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
        {
            //Orbit
            transform.RotateAround(pivotPoint, Vector3.up, delta.x * rotationSpeed);
            transform.RotateAround(pivotPoint, transform.right, -delta.y * rotationSpeed);
        }
        else if (Input.GetMouseButton(1) && !Input.GetMouseButtonDown(1))
        {
            //Zoom
            float distance = (transform.position - pivotPoint).magnitude * (1 - delta.y * zoomSpeed);
            distance = Mathf.Clamp(distance, MinMaxDistance.x, MinMaxDistance.y);
            transform.position = pivotPoint - transform.forward * distance;
        }
    }
}
