// Stand-in for TextMesh Pro, plain: text components that hold their text.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        public float fontSizeMax { get; set; } = 72f;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
