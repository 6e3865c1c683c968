using UnityEngine;

public class AddOnSwitcher : MonoBehaviour
{
    public void Switch(bool isOn)
    {
    }
}
