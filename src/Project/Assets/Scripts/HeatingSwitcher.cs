using UnityEngine;

public class HeatingSwitcher : MonoBehaviour
{
    public void Set(int type)
    {
    }
}
