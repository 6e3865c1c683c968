// Stand-in for UnityEngine.UI's layout components (Unity UI): ScrollRect, VerticalLayoutGroup and
// AspectRatioFitter hold their settings; nothing is laid out.
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio = 1;
    }
}
