/*
 * Invisible UI graphic: clearing the mesh draws nothing while still catching raycasts.
 */
using UnityEngine.UI;

/// <summary>
/// 只接收射线，不绘制任何东西
/// </summary>
public class EmptyRaycast : MaskableGraphic
{
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
