/*
 * Prices refit units like normal shop goods, but the base is the rarity price plus an upgrade
 * surcharge raised by 30%.
 */
using Tool.Database;

public class ShopPrice_Refit : ShopPrice_Normal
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

        // The cast truncates: a base of 15 gives (int)(15 * 1.3f), which is 19.
        basePrice = (int)(basePrice * 1.3f);
    }
}
