/*
 * Spins this object about its local z axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class RotateWith : MonoBehaviour
{
    public float rotateSpeed;

    void Update()
    {
        transform.Rotate(Vector3.forward, rotateSpeed * Time.deltaTime);
    }
}
