// Stand-in for UnityEngine.UI's graphics (Unity UI): Graphic, Text, Image and RawImage hold what they show.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        // As in Unity, null is taken as empty.
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public bool fillClockwise = true;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
