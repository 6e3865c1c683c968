using UnityEngine;

public class Masking : MonoBehaviour
{
    public void Init()
    {
    }

    public void Stop()
    {
    }

    public void StartPainting()
    {
    }
}
