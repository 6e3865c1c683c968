using UnityEngine;

public class ViewDIN : MonoBehaviour
{
    public void Set(string key, Texture2D view)
    {
    }
}
