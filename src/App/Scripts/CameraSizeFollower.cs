/*
 * Copies the follow camera's orthographic size onto this camera each frame, keeping both zooms
 * matched.
 */
using UnityEngine;

public class CameraSizeFollower : MonoBehaviour
{
    public Camera follow;
    Camera self;

    void Awake()
    {
        self = GetComponent<Camera>();
    }

    void Update()
    {
        if (self.orthographicSize != follow.orthographicSize)
        {
            self.orthographicSize = follow.orthographicSize;
        }
    }
}
