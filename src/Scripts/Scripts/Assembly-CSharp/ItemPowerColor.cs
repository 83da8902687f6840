/*
 * Shows a power colour as a UI tile. The stored powerColor is drawn into the image and frame on
 * Awake, on every powerVisualChange event, and whenever Refresh(PowerColor) sets a new colour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemPowerColor : MonoBehaviour
{
    public Image image;
    public Image frame;
    public GameObject newEffect;

    public PowerColor powerColor;

    private void Awake()
    {
        PowerVisual.SetVisual(image, frame, powerColor);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerVisualChange, Refresh);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerVisualChange, Refresh);
    }

    public void Effect()
    {
        // Deactivating and then activating restarts the effect object even when it is already
        // shown.
        newEffect.SetActive(false);
        newEffect.SetActive(true);
    }

    void Refresh()
    {
        PowerVisual.SetVisual(image, frame, powerColor);
    }

    public void Refresh(PowerColor powerColor)
    {
        // The field is set before drawing, so later redraws triggered by the event keep this
        // colour.
        this.powerColor = powerColor;
        PowerVisual.SetVisual(image, frame, powerColor);
    }
}
