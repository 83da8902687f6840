/*
 * Keeps this object at a fixed offset from a target: Init places it at once, and FixedUpdate
 * repeats that each physics step while the target exists.
 */
using UnityEngine;

public class UIFollower : MonoBehaviour
{
    Transform target;
    Vector3 offset;

    public void Init(Transform target, Vector3 offset)
    {
        this.target = target;
        this.offset = offset;
        transform.position = target.position + offset;
    }

    private void FixedUpdate()
    {
        if (target == null)
        {
            return;
        }
        transform.position = target.position + offset;
    }
}
