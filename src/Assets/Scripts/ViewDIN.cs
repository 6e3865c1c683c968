/*
 * Shows one view image with a translated title. The key is set before the entry is registered with
 * the language controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewDIN : MonoBehaviour
{
    public LanguageEntry Title;
    public RawImage View;

    public void Set(string key, Texture2D view)
    {
        Title.key = key;
        LanguageController.Instance.AddEntry(Title);
        View.texture = view;
    }
}
