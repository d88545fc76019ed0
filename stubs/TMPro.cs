// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI: plain stand-in that keeps the text, for the
// player to show.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
