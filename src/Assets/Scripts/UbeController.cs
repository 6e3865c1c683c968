using UnityEngine;

public class UbeController : MonoBehaviour
{
    public string[][] classicTypes;
    public string[][] lowerTypes;
    public string[][] frontTypes;

    public static UbeController Instance;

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
}
