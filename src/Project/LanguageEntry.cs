using UnityEngine;

public class LanguageEntry : MonoBehaviour
{
    public string key;
    public string inlineString;
}
