using UnityEngine;

public class VolantController : MonoBehaviour
{
    public VolantPlusSetter[] PlusSetters;
    public Sprite[] VolantSprites;
    public string[] volantKeys;

    public static VolantController Instance;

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

    public void Set()
    {
    }

    public void SetVertical(float angle)
    {
    }

    public void ShowPlus(int index, bool isOn, bool extended)
    {
    }

    public void ShowMenu()
    {
    }

    public void SwitchExtend(int index)
    {
    }

    public void IndexInOut(object[] message)
    {
    }
}
