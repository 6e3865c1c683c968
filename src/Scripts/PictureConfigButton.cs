using UnityEngine;
using UnityEngine.UI;

public class PictureConfigButton : MonoBehaviour
{
    public Button MainButton;
    public RawImage Icon;

    public void Set(Texture2D texture, string key, string name)
    {
    }

    public void SelectMe(bool isSelected)
    {
    }
}
