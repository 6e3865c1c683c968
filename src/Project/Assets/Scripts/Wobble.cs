using UnityEngine;

public class Wobble : MonoBehaviour
{
    public Transform MyLastFabricPosition;

    public void SetLastFabricPosition(Transform lastFabricPosition)
    {
    }

    public void Set(float width, float distance)
    {
    }
}
