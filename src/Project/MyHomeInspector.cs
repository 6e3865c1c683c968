using UnityEngine;

public class MyHomeInspector : MonoBehaviour
{
    public void Set(MyHome myHome)
    {
    }
}
