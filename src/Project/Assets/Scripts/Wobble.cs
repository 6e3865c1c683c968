/*
 * Each late update, hangs a fabric between MyLastFabricPosition and the transform passed to
 * SetLastFabricPosition. It sags according to the fabric length and the span between the points,
 * and nothing happens until that transform is set.
 */
using UnityEngine;

public class Wobble : MonoBehaviour
{
    public Transform MyLastFabricPosition;
    public Transform Fabric;

    Transform lastFabricPosition;
    float fabricWidth;
    float fabricLength;

    public void SetLastFabricPosition(Transform lastFabricPosition)
    {
        this.lastFabricPosition = lastFabricPosition;
    }

    public void Set(float width, float distance)
    {
        fabricWidth = width;
        fabricLength = distance;
    }

    // After the bars have moved
    void LateUpdate()
    {
        if (lastFabricPosition == null)
        {
            return;
        }

        Vector3 from = MyLastFabricPosition.position;
        Vector3 to = lastFabricPosition.position;
        float span = (to - from).magnitude;
        // A length of 5 over a span of 4 sags by sqrt(25 - 16) / 2 = 1.5; a span at or beyond the
        // length gives no sag.
        float sag = Mathf.Sqrt(Mathf.Max(0, fabricLength * fabricLength - span * span)) * 0.5f;
        Fabric.position = Vector3.Lerp(from, to, 0.5f) + Vector3.up * -sag;
        Fabric.localScale = new Vector3(span, Fabric.localScale.y, fabricWidth);
    }
}
