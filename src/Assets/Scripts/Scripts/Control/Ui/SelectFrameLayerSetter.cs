/*
 * On Awake, puts this object's Canvas on the UI sorting layer and orders it one step above the
 * nearest Canvas found from its parent upward.
 */
using UnityEngine;

public class SelectFrameLayerSetter : MonoBehaviour
{
    private Canvas canvas;

    private void Awake()
    {
        canvas = GetComponent<Canvas>();

        canvas.sortingLayerName = "UI";

        var parentCanvas = transform.parent.GetComponentInParent<Canvas>(true);
        if (parentCanvas != null)
        {
            canvas.sortingOrder = parentCanvas.sortingOrder + 1;
        }
    }
}
