/*
 * Keeps this object on a target's position: Init snaps it there once or hides the object if the
 * target is null, and LateUpdate follows the target each frame after other movement, re-activating
 * the object while the target exists.
 */
using UnityEngine;
using UnityEngine.UIElements;
using DG.Tweening;
using VInspector;
using Utils;
using Lean.Localization;

public class RangeEffect : MonoBehaviour
{
    private GameObject target;

    public void Init(GameObject target)
    {
        this.target = target;
        if(target == null)
        {
            this.gameObject.SetActive(false);
            Debug.LogError("Target is null");
            return;
        }
        this.transform.position = target.transform.position;
    }

    private void LateUpdate()
    {
        if(target != null)
        {
            this.transform.position = target.transform.position;
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
        }
    }
}
