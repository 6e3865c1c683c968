using UnityEngine;

public class PillarSystem : MonoBehaviour
{
    public void Init(int cat, int system)
    {
    }

    public void Set(Terrazza terrazza, PillarSet pillarSet, bool steelInGutter, int width, int depth, int height, int wallHeight, int typeIndex,
        int[] roofBarOffsets, bool cornerLeft, bool cornerRight, out float[] pillarOffsets)
    {
        pillarOffsets = new float[0];
    }

    public void LedStripe(int type)
    {
    }
}
