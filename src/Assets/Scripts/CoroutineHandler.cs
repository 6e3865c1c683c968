/*
 * Keeps a single scene-wide MonoBehaviour reachable through a static Instance, destroys duplicate
 * GameObjects and clears the reference on quit.
 */
using UnityEngine;

public class CoroutineHandler : MonoBehaviour
{
    public static CoroutineHandler Instance;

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
