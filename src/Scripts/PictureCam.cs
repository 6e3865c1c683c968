using UnityEngine;

public class PictureCam : MonoBehaviour
{
    public void Stop()
    {
    }

    public void Reset()
    {
    }

    public void InitTransform(PictureComp pictureComp)
    {
    }

    public void SetAndStart(int tool)
    {
    }

    public void Go()
    {
    }
}
