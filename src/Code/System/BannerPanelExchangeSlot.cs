/*
 * Shows the ship's maxExchange on the banner and pulses the icon when it rises. Init binds the
 * ship data and primes the cached value; Update then polls each frame, rewriting the text and
 * rebuilding the layout only on a change, and does nothing before Init.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BannerPanelExchangeSlot : MonoBehaviour
{
    public TMPro.TextMeshProUGUI exchangeText;
    int exchange;
    public Image exchangeImage;
    ShipData shipData;
    RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public void Init(ShipData shipData)
    {
        this.shipData = shipData;
        exchange = shipData.maxExchange;
        exchangeText.text = exchange.ToString();
    }

    void Update()
    {
        if (shipData == null) return;
        if (exchange != shipData.maxExchange)
        {
            if (exchange < shipData.maxExchange)
            {
                Singleton<UIManager>.Instance().ImageEffect(exchangeImage);
            }
            exchange = shipData.maxExchange;
            exchangeText.text = exchange.ToString();

            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
    }
}
