// Stand-in for UnityEngine.Rect (Unity engine): a 2D rectangle; only its size is read.
namespace UnityEngine
{
    public struct Rect
    {
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
