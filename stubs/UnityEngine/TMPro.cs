// Stand-in for TextMeshPro: only the text is kept.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
