// Stands in for UnityEngine.UI.Text: holds its string, draws nothing. With no font metrics, each
// character is taken as wide as the font size (Unity's default, 14).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        const int FontSize = 14;

        public string text { get; set; } = "";

        public float preferredWidth { get { return text.Length * FontSize; } }
    }
}
