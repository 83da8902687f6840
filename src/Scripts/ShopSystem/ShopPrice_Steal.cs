/*
 * Prices goods as thefts paid from Define.defineValue.talentSteal, with every item costing 1. The
 * label reads Free when the shop is free, Steal when affordable and StealRun otherwise. Only
 * ShopPanel.free is checked here; the discount rate and the per-item free flag are not used.
 */
using Lean.Localization;
using TMPro;
using Tool.Database;

public class ShopPrice_Steal : ShopPrice
{
    protected override void InitUnitBasePrice(UnitData unitData)
    {
        basePrice = 1;
    }

    protected override void InitTreasureBasePrice(DataTreasure dataTreasure)
    {
        basePrice = 1;
    }

    public override void SetPriceText(TextMeshProUGUI text)
    {
        if (ShopPanel.free)
        {
            text.text = LeanLocalization.GetTranslationText("ShopPanel/" + "Free");
            text.color = goodColor;
        }
        else
        {
            if (!CheckPrice())
            {
                text.text = LeanLocalization.GetTranslationText("ShopPanel/" + "StealRun");
                text.color = badColor;
            }
            else
            {
                text.text = LeanLocalization.GetTranslationText("ShopPanel/" + "Steal");
                text.color = goodColor;
            }
        }
    }

    public override int GetPrice()
    {
        if (ShopPanel.free)
        {
            return 0;
        }

        return basePrice;
    }

    protected override bool CheckPrice()
    {
        // Affordable while talentSteal is at least the price of 1: a value of 1 passes and 0
        // fails.
        if (Define.defineValue.talentSteal >= GetPrice())
        {
            return true;
        }

        return false;
    }

    public override bool CostPrice()
    {
        if (ShopPanel.free)
        {
            return true;
        }

        if (!CheckPrice())
        {
            return false;
        }

        // This runs only after CheckPrice passes, so this subtraction cannot take talentSteal
        // below zero.
        Define.defineValue.talentSteal -= GetPrice();
        return true;
    }
}
