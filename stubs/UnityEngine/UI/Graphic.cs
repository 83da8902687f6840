// Stand-in for Unity's UI (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text. They hold their settings; nothing is drawn. Not Unity's code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        [SerializeField] protected Material m_Material;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public static Material defaultGraphicMaterial => s_DefaultMaterial ??= new Material { name = "Default UI Material" };
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        // Unity builds the graphic's mesh here; the stand-in draws nothing and never calls it.
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

        // Screen rectangle of the RectTransform: world position, size and pivot, through the canvas' camera (none: overlay).
        internal Rect GetScreenRect()
        {
            var rt = rectTransform;
            Vector3 scale = Vector3.one;
            for (Transform t = rt; t != null; t = t.parent)
                scale = new Vector3(scale.x * t.localScale.x, scale.y * t.localScale.y, scale.z * t.localScale.z);
            Vector2 size = rt.rect.size;
            Vector3 min = rt.position - new Vector3(rt.pivot.x * size.x * scale.x, rt.pivot.y * size.y * scale.y, 0);
            Vector3 max = min + new Vector3(size.x * scale.x, size.y * scale.y, 0);
            var camera = canvas.worldCamera;
            if (camera != null)
            {
                min = camera.WorldToScreenPoint(min);
                max = camera.WorldToScreenPoint(max);
            }
            return new Rect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y));
        }
    }

    public class VertexHelper
    {
        /// <summary>
        /// Clear does nothing here, unlike Unity's VertexHelper, which empties its vertex, color
        /// and index lists.
        /// </summary>
        public void Clear() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";

        /// <summary>
        /// Setting null stores null here, while Unity stores an empty string instead.
        /// </summary>
        public virtual string text { get => m_Text; set => m_Text = value; }
    }
}
