/*
 * Hides or destroys a group of BaseUIAnimAuto components after their hide animations have had time
 * to play. Awake collects the components on this object and on all its children. Hide and
 * HideAndDestroy disable each active one and schedule the final deactivation or Destroy for the
 * longest hideDelay + time. The hide flag lets Show or a re-enable cancel a pending HideSelf.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAAHideController : MonoBehaviour
{
    private bool hide = false;

    private List<BaseUIAnimAuto> baseUIAnimAutos = new List<BaseUIAnimAuto>();

    private void Awake()
    {
        var aniauto = GetComponents<BaseUIAnimAuto>();
        foreach (var item in aniauto)
        {
            baseUIAnimAutos.Add(item);
        }

        // GetComponentsInChildren also returns this object's own components, so those end up in
        // the list twice. Each duplicate just gets the same enable and disable again and does not
        // change the longest time.
        var _aniauto = GetComponentsInChildren<BaseUIAnimAuto>(true);
        foreach (var item in _aniauto)
        {
            baseUIAnimAutos.Add(item);
        }

        hide = false;
    }

    private void OnEnable()
    {
        // This turns back on the components that Hide disabled, so the group animates again each
        // time it is reactivated.
        foreach (var item in baseUIAnimAutos)
        {
            item.enabled = true;
        }

        hide = false;

    }

    public void Show()
    {
        gameObject.SetActive(true);
        hide = false;
    }

    public float Hide()
    {
        // A second Hide before Show is a no-op and returns 0, so HideSelf is not scheduled again.
        if (hide)
        {
            return 0f;
        }

        float time_ = 0f;

        foreach (var item in baseUIAnimAutos)
        {
            if (item == null)
            {
                continue;
            }
            
            if (!item.gameObject.activeInHierarchy)
            {
                continue;
            }

            // The wait is the longest delay + duration. For example, 0.1+0.2 and 0+0.5 give 0.5
            // seconds.
            var time = item.hideDelay + item.time;
            if (time > time_)
            {
                time_ = time;
            }

            item.enabled = false;
        }

        hide = true;
        Invoke("HideSelf", time_);

        return time_;
    }

    public void HideAndDestroy()
    {
        float time_ = 0f;

        foreach (var item in baseUIAnimAutos)
        {
            if (item == null)
            {
                continue;
            }

            if (!item.gameObject.activeInHierarchy)
            {
                continue;
            }

            var time = item.hideDelay + item.time;
            if (time > time_)
            {
                time_ = time;
            }

            item.enabled = false;
        }

        hide = true;
        Invoke("HideSelfDestroy", time_);
    }

    private void HideSelf()
    {
        // If Show or OnEnable cleared the flag after Hide, the delayed call leaves the object
        // active.
        if (hide)
        {
            gameObject.SetActive(false);
        }
    }
    
    private void HideSelfDestroy()
    {
        if (hide)
        {
            Destroy(gameObject);
        }
    }
}
