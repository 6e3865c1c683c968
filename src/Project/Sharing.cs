using UnityEngine;

public class Sharing : MonoBehaviour
{
    public void Reset()
    {
    }

    public void AddTexture(Texture2D texture)
    {
    }
}
