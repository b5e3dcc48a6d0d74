// Stand-in for TextMesh Pro: text components that keep their text, colour, size and alignment.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Left, Center }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
