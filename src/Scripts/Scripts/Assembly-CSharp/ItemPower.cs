/*
 * Shows a power value as a UI tile. The number goes into the text, but the image and frame are
 * always drawn with PowerColor.None through PowerVisual. From Awake until OnDestroy the tile
 * listens for the powerVisualChange event and redraws when it fires.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemPower : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image image;
    public Image baseImage;
    public Image frame;
    public GameObject newEffect;

    public int power;

    private void Awake()
    {
        PowerVisual.SetVisual(image, frame, PowerColor.None);
        // This listener is paired with the removal in OnDestroy, so the event center keeps no
        // handler for a destroyed tile.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerVisualChange, Refresh);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerVisualChange, Refresh);
    }

    public void Effect()
    {
        // Switching the object off first restarts the effect even when it is already active.
        newEffect.SetActive(false);
        newEffect.SetActive(true);
    }

    void Refresh()
    {
        PowerVisual.SetVisual(image, frame, PowerColor.None);
    }

    public void Refresh(int power)
    {
        this.power = power;
        PowerVisual.SetVisual(image, frame, PowerColor.None);
        text.text = power.ToString();
    }
}
