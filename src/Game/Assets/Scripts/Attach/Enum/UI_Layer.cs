/*
 * UI layers numbered Bottom 0, Middle 1, Top 2, System 3, Overlay 4.
 */
using UnityEngine;

public enum UI_Layer
{
    Bottom,Middle,Top,System,Overlay
}
