/*
 * Draws a line through the child transforms each frame, in edit mode as well as play mode, by
 * copying their local positions into the LineRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererController : MonoBehaviour
{
    List<Transform> dots = new List<Transform>();
    Vector3[] pos;
    LineRenderer lineRenderer;
    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        // Children are gathered only in Awake, so later children are not included.
        for (int i = 0;i < transform.childCount; i++)
        {
            dots.Add(transform.GetChild(i));
        }
        pos = new Vector3[dots.Count];
        for (int i = 0;i < dots.Count; i++)
        {
            pos[i] = dots[i].localPosition;
        }
    }

    void Update()
    {
        for (int i = 0; i < dots.Count; i++)
        {
            pos[i] = dots[i].localPosition;
        }
        // Local positions are used, so the points match the children only when the line is drawn
        // in local space.
        lineRenderer.positionCount = pos.Length;
        lineRenderer.SetPositions(pos);
    }


}
