using UnityEngine;

public class UIGroup : MonoBehaviour
{
    public Sprite[] ProductSprites;

    public void Set(Awning[] products, string groupKey, Sprite groupIcon, float height, AwningsController controller, int startIndex)
    {
    }

    public void Set(Terrazza[] products, string groupKey, Sprite groupIcon, float height, TerrazzaController controller, int startIndex)
    {
    }
}
