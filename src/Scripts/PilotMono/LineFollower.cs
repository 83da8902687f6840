/*
 * Makes one line renderer follow another every frame, copying its enabled state and the _Alpha
 * material value. Widths are scaled by the ratio measured at start, and endpoints are shifted up
 * by this line's starting y.
 */
using UnityEngine;
using Utils;
public class LineFollower : MonoBehaviour
{
    public LineRenderer father;
    public LineRenderer self;
    float sizeScale;
    Vector3 offset;
    private void Awake()
    {
        // The ratio is fixed in Awake. A self width of 0.5 and a father width of 2 give 0.25, so a
        // later father width of 4 yields 1.
        sizeScale = self.startWidth / father.startWidth;
        offset = new Vector3(0, self.GetPosition(0).y, 0);
        OnUpdate();
    }

    private void Update()
    {
        OnUpdate();
    }

    private void OnUpdate()
    {
        if (father.enabled)
        {
            self.enabled = true;
            self.startWidth = father.startWidth * sizeScale;
            self.endWidth = father.endWidth * sizeScale;
            UtilsClass.SetStraightLineRenderPos(self, father.GetPosition(0) + offset, father.GetPosition(father.positionCount - 1) + offset);
            self.material.SetFloat("_Alpha", father.material.GetFloat("_Alpha"));
        }
        else
        {
            self.enabled = false;
        }
    }
}
