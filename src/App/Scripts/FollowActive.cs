/*
 * Unity component whose Start and Update callbacks currently perform no work.
 */
using UnityEngine;

public class FollowActive : MonoBehaviour
{
    void Start()
    {
    }
    private void Update()
    {

    }
}
