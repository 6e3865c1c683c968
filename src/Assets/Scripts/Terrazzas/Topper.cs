using UnityEngine;

public class Topper : MonoBehaviour
{
    public void Init(Material material)
    {
    }

    public void MainOffset(int girder)
    {
    }

    public void Set(int width, int extend, int topExtend, float stripeOffset, int barOffset)
    {
    }

    public void SwitchFabricBar(bool isOn)
    {
    }

    public void Show(bool isOn)
    {
    }
}
