using UnityEngine;

public class ColorFabricGroup : MonoBehaviour
{
    public void SetColors(FenveroColor[] colors, int setIndex, string id, GameObject group)
    {
    }

    public void SetFabrics(FabricGroup group, string key, string infoKey, int menuType, GameObject groupObject)
    {
    }
}
