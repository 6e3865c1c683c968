using UnityEngine;

public class TerrazzaPart : MonoBehaviour
{
    public ProjectController.Directions direction;
    public int index;

    public void Offsets()
    {
    }

    public void Set(float value)
    {
    }
}
