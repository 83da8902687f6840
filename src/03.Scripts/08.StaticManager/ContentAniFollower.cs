/*
 * Keeps this object on a target's world position in LateUpdate, after the target's animation has
 * moved it for the frame. Init also records this follower on the target's
 * ContentAniFollowerTarget, adding that component if it is missing.
 */
using UnityEngine;

/// <summary>
/// 跟随目标的位置，目标做动画时一起移动
/// </summary>
public class ContentAniFollower : MonoBehaviour
{
    public Transform target;

    public void Init(Transform target)
    {
        this.target = target;
        var followerTarget = target.GetComponent<ContentAniFollowerTarget>();
        if (followerTarget == null)
        {
            followerTarget = target.gameObject.AddComponent<ContentAniFollowerTarget>();
        }
        // A later Init from another follower overwrites this reference, so the target records only
        // the most recent follower.
        followerTarget.follow = this;
        gameObject.SetActive(true);
        // Snaps at once so the object is already in place before the first LateUpdate.
        transform.position = target.position;
    }

    private void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
