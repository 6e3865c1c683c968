// Stand-in for TextMesh Pro's TMP_Text (TextMesh Pro plug-in): a text that holds what it shows.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
