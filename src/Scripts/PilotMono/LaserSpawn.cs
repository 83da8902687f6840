/*
 * Drives a spawn effect from a LaserController. LateUpdate watches whether the controller's line
 * renderer is enabled and flips IsOn only when that state changes. While IsOn is set, it copies
 * the controller's center and line length into the effect each frame. Turning off shrinks BoxSize
 * to 0 at the current center.
 */
using UnityEngine;
using UnityEngine.VFX;
public class LaserSpawn : MonoBehaviour
{
    public LaserController laserController;
    VisualEffect visualEffect;
    bool isOn;

    private void Start()
    {
        visualEffect = GetComponent<VisualEffect>();
        visualEffect.SetBool("IsOn", false);
        BoxSizeZero();
        // Lasers that are not the player's get the effect turned 180 degrees around z, keeping the
        // x and y angles.
        if (!laserController.isPlayer)
        {
            Vector3 eulerAngles = transform.rotation.eulerAngles;
            transform.rotation = Quaternion.Euler(new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z + 180));
        }
    }

    private void LateUpdate()
    {
        if (laserController.lineRenderer.enabled && !isOn)
        {
            isOn = true;
            visualEffect.SetBool("IsOn", true);
        }
        else if (!laserController.lineRenderer.enabled && isOn)
        {
            isOn = false;
            visualEffect.SetBool("IsOn", false);
            BoxSizeZero();
        }

        if (isOn)
        {
            BoxSize();
        }
    }

    void BoxSize()
    {
        visualEffect.SetVector3("CenterPos", laserController.centerPos);
        visualEffect.SetFloat("BoxSize", laserController.lineLength);
    }
    void BoxSizeZero()
    {
        visualEffect.SetVector3("CenterPos", laserController.centerPos);
        visualEffect.SetFloat("BoxSize", 0f);
    }

}
