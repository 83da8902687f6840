/*
 * On the first enable only, shrinks this RectTransform's offsets, saved in Awake, to one hundredth
 * when UtilsClass.CheckFahterHasLayer reports the WorldUI layer for this transform.
 */
using UnityEngine;
using Utils;

public class SelectFrameWorldUISacler : MonoBehaviour
{

    private RectTransform rect;
    Vector2 oriMax;
    Vector2 oriMin;
    private bool once;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        oriMax = rect.offsetMax;
        oriMin = rect.offsetMin;

    }

    private void OnEnable()
    {
        if (once)
            return;
        if (UtilsClass.CheckFahterHasLayer(transform, "WorldUI"))
        {
            rect.offsetMax = oriMax * 0.01f;

            rect.offsetMin = oriMin * 0.01f;
            
        }

        // Set whether or not scaling happened, so later enables never check or scale again.
        once = true;
    }

}
