using UnityEngine;

public class InspectorSwitcher : MonoBehaviour
{
    public void SetAvailables(bool[] availables)
    {
    }

    public void Switch()
    {
    }
}
