/*
 * Shows the ship's maxShield on the banner and pulses the icon when it rises. Init binds the ship
 * data and primes the cached value; Update then polls each frame, rewriting the text and
 * rebuilding the layout only on a change, and does nothing before Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerPanelShieldSlot : MonoBehaviour
{
    public TMPro.TextMeshProUGUI shieldText;
    int shield;
    public Image shieldImage;
    ShipData shipData;
    RectTransform rect;
    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }
    public void Init(ShipData shipData)
    {
        this.shipData = shipData;
        shield = shipData.maxShield;
        shieldText.text = shield.ToString();
    }

    void Update()
    {
        if (shipData == null) return;
        if (shield != shipData.maxShield)
        {
            if (shield < shipData.maxShield)
            {
                Singleton<UIManager>.Instance().ImageEffect(shieldImage);
            }
            shield = shipData.maxShield;
            shieldText.text = shield.ToString();

            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
    }
}
