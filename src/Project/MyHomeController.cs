using UnityEngine;

public class MyHomeController : MonoBehaviour
{
    public static MyHomeController Instance;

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

    public void Set(bool isNew)
    {
        if (isNew)
        {
            ProjectController.Instance.actualProject.myHome = new MyHome();
        }
    }

    public void DeactivateHandlers()
    {
    }

    public void SunDirection(float value)
    {
    }

    public void SunIntensity(float value)
    {
    }
}
