using UnityEngine;

public class AwningInspector : MonoBehaviour
{
    public void Set(Awning awning)
    {
    }
}
