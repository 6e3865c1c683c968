using UnityEngine;
using UnityEngine.UI;

public class PictureConfigButton : MonoBehaviour
{
    public Button MainButton;
    public RawImage Icon;
    public LanguageEntry Label;
    public Text Title;
    public Image Selection;

    // An example is named by its language key, a user's photo by its name
    public void Set(Texture2D texture, string key, string name)
    {
        Icon.texture = texture;
        Label.gameObject.SetActive(key != null);
        if (key != null)
        {
            Label.key = key;
            LanguageController.Instance.AddEntry(Label);
        }
        Title.text = name;
        SelectMe(false);
    }

    public void SelectMe(bool isSelected)
    {
        Selection.gameObject.SetActive(isSelected);
    }
}
