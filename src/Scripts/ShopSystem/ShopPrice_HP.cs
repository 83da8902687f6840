/*
 * Prices shop goods in the player ship's HP instead of money. Unit base prices follow rarity, plus
 * a surcharge above level 1, and treasure prices come from a small rarity table; both are cut to
 * 70%. GetPrice applies the discount rate to the advanced price and returns 0 when the shop or
 * this item is free. CheckPrice and CostPrice compare the price against the ship's current HP and
 * subtract it.
 */
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class ShopPrice_HP : ShopPrice
{
    protected override void InitUnitBasePrice(UnitData unitData)
    {
        switch (unitData.GetData().Rare)
        {
            case 0:
                basePrice = Define.whitePrice;
                break;
            case 1:
                basePrice = Define.bluePrice;
                break;
            case 2:
                basePrice = Define.purplePrice;
                break;
        }

        if (unitData.lv > 1)
        {
            basePrice += Define.upgradePrice;
        }

        // The cast truncates: a base of 15 becomes (int)10.5, which is 10.
        basePrice = (int)(basePrice * 0.7);
    }

    protected override void InitTreasureBasePrice(DataTreasure dataTreasure)
    {
        // Rarity 1 uses 16 and rarity 2 uses 22; every other rarity keeps 10. After the 70% cut
        // these become 11, 15 and 7.
        basePrice = 10;

        switch (dataTreasure.Rare)
        {
            case 1:
                basePrice = 16;
                break;
            case 2:
                basePrice = 22;
                break;
        }

        basePrice = (int)(basePrice * 0.7);
    }

    public override void SetPriceText(TextMeshProUGUI text)
    {
        int num = GetPrice();

        if (ShopPanel.free || free)
        {
            text.text = LeanLocalization.GetTranslationText("ShopPanel/" + "Free");
            text.color = goodColor;
            return;
        }

        text.text = string.Format(LeanLocalization.GetTranslationText("ShopPanel/" + "HPPrice"), num);

        // Being unaffordable takes priority over the discount colours. A rate below 1 counts as
        // good, above 1 as overpriced, and exactly 1 as normal.
        if (!CheckPrice())
        {
            text.color = badColor;
        }
        else if (discountRate < 1)
        {
            text.color = goodColor;
        }
        else if (discountRate > 1)
        {
            text.color = overPriceColor;
        }
        else
        {
            text.color = normalColor;
        }
    }

    public override int GetPrice()
    {
        if (ShopPanel.free || free)
        {
            return 0;
        }

        return (int)(GetAdvancePrice() * discountRate);
    }

    protected override bool CheckPrice()
    {
        // While noLoseHPOut is set, every price passes.
        if (Define.defineValue.noLoseHPOut)
        {
            return true;
        }

        // The comparison is strict, so the ship must keep at least 1 HP: with 10 HP, a price of 10
        // is refused.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP > GetPrice())
        {
            return true;
        }

        return false;
    }

    public override bool CostPrice()
    {
        if (ShopPanel.free || free)
        {
            return true;
        }

        if (!CheckPrice())
        {
            return false;
        }

        // The negated price is applied, so a price of 7 changes HP by -7.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(-GetPrice());
        return true;
    }
}
