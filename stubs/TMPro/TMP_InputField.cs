// Stand-in for TextMesh Pro's input field (TMPro.TMP_InputField): it holds the text typed into it. Not TMP's code.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public string text = "";
    }
}
