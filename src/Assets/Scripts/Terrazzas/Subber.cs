using UnityEngine;

public class Subber : MonoBehaviour
{
    public Distributor LedDistributor;

    public void Init(Material material)
    {
    }

    public void Set(int width, int extend, int subExtend, int inOut, int barOffset)
    {
    }

    public void Show(bool isOn)
    {
    }
}
