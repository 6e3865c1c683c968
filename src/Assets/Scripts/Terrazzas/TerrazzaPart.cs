/*
 * Scales a terrazza part along one axis to a size given in millimetres, keeping the other axes at
 * the stored base scale; StoreBaseScale must run before Set.
 */
using UnityEngine;

public class TerrazzaPart : MonoBehaviour
{
    public ProjectController.Directions direction;
    public int index;

    Vector3 baseScale;

    public void StoreBaseScale()
    {
        baseScale = transform.localScale;
    }

    public void Set(float value)
    {
        Vector3 scale = baseScale;
        switch (direction)
        {
            case ProjectController.Directions.Width:
            case ProjectController.Directions.DepthAsWidth:
                // Converts millimetres to units: 2500 gives 2.5.
                scale.z = value * 0.001f;
                break;
            case ProjectController.Directions.Height:
            case ProjectController.Directions.HeightFront:
                scale.y = value * 0.001f;
                break;
            default:
                scale.x = value * 0.001f;
                break;
        }
        transform.localScale = scale;
    }
}
