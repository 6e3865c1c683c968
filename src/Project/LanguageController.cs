using System.Globalization;
using UnityEngine;

public class LanguageController : MonoBehaviour
{
    public int actualLng;
    public CultureInfo culture;

    public static LanguageController Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }

    public void AddEntry(LanguageEntry entry)
    {
    }

    public void RemoveEntry(LanguageEntry entry)
    {
    }

    public void Refresh()
    {
    }
}
