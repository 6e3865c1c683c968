using UnityEngine;

public class FreeCamera : MonoBehaviour
{
    public Vector3 pivotPoint;
    public Vector2 MinMaxDistance;
}
