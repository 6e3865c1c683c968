using UnityEngine;

public class LanguageEntry : MonoBehaviour
{
    public string key;
    public string inlineString;

    // A text without a key keeps its own text
    private void Start()
    {
        if (!string.IsNullOrEmpty(key))
        {
            LanguageController.Instance.AddEntry(this);
        }
    }
}
