using UnityEngine;
using UnityEngine.UI;

public class PictureButton : MonoBehaviour
{
    public Button MainButton;

    public void Set(Sprite icon, string key)
    {
    }

    public void Switch(bool isOn)
    {
    }
}
