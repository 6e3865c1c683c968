// Stand-in for UnityEngine.RectTransform (Unity engine): the transform of a UI element with its size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
