using UnityEngine;

public class LanguageEntry : MonoBehaviour
{
    public string key;
    public string inlineString;

    private void Start()
    {
        LanguageController.Instance.AddEntry(this);
    }
}
