using UnityEngine;

public class WallSystem : MonoBehaviour
{
    public void Init(int systemsCount, int system)
    {
    }

    public void Set(ConditionsVector[] walls)
    {
    }
}
