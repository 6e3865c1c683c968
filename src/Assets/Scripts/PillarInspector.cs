using UnityEngine;

public class PillarInspector : MonoBehaviour
{
    public GameObject PillarUI;

    public static PillarInspector Instance;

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

    public void BuildUI()
    {
    }

    public void Select(object[] message)
    {
    }
}
