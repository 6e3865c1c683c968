/*
 * Shows one picture choice: Set puts in its icon and registers its label's language key, and
 * Switch shows or hides the selection mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureButton : MonoBehaviour
{
    public Button MainButton;
    public Image Icon;
    public LanguageEntry Label;
    public Image Selection;

    public void Set(Sprite icon, string key)
    {
        Icon.sprite = icon;
        Label.key = key;
        LanguageController.Instance.AddEntry(Label);
    }

    public void Switch(bool isOn)
    {
        Selection.gameObject.SetActive(isOn);
    }
}
