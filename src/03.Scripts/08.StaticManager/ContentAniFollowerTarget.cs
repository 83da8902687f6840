using UnityEngine;

/// <summary>
/// 被跟随的物体，记录跟随它的物体
/// </summary>
public class ContentAniFollowerTarget : MonoBehaviour
{
    public ContentAniFollower follow;
}
