using UnityEngine;

public class TerrazzaUBE : MonoBehaviour
{
    public void Set(Terrazza terrazza, int overallWidth, float[][] pillarOffsets, int[] heights, float[] frontHeights)
    {
    }
}
