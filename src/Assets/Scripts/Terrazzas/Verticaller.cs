using UnityEngine;

public class Verticaller : MonoBehaviour
{
    public void Show(bool isOn)
    {
    }

    public void ScaleWidth(float[] pillarOffsets, Vertical vertical, float width)
    {
    }

    public void Appearance(int type, int form, bool plus)
    {
    }
}
