// Stand-in for TextMesh Pro's texts (TMPro): they hold their string, colour (Graphic's) and material; no rendering. Not TMP's code.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// A plain field here. In TextMesh Pro, text is a property whose setter marks the mesh for
        /// a rebuild.
        /// </summary>
        public string text = "";
        public Material fontSharedMaterial;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
