using UnityEngine;

public class RoofSystem : MonoBehaviour
{
    public void AddToggleBehavior(TerrazzaController controller, int system)
    {
    }

    public void Set(int overallDepth, int extend, int overhang, int width, int roofCount, bool singleFront, VentInfo[] vents)
    {
    }
}
