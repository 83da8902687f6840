/*
 * Watches cell swaps. When this buff's unit takes part in a swap, the buff is cleared from every
 * unit returned by GetShipUnits, and event 10023 on the battle panel is marked failed. The preview
 * path clears the preview buffs only and leaves the event untouched.
 */
using UnityEngine;

public class Buff_ShopLocation : Buff,IExchange
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/ShopLocation";
        showNum = false;

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/ShopLocation";

        CreateExhibitController();
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_location"));
    }

    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        // Either side of the exchange counts, so a swap into or out of the unit's cell both
        // trigger this.
        if(shipCell_1.shipUnitController == shipUnitController || shipCell_2.shipUnitController == shipUnitController)
        {
            BattlePanel panel = UIManager.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);

            if (panel != null)
            {
                if (panel.eventPanel.eventID == 10023)
                {
                    panel.eventPanel.SetFail();
                }
            }

            // Removes the buff from every unit that has one, including this one, so the effect
            // cannot be triggered twice.
            foreach (var item in GetShipUnits())
            {
                if (item.GetBuff<Buff_ShopLocation>() != null)
                {
                    item.RemoveBuff<Buff_ShopLocation>();
                }
            }
        }
    }

    /// <summary>
    /// Preview mirror that removes the preview copies and reports no failure.
    /// </summary>
    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (shipCell_1.shipUnitController == shipUnitController || shipCell_2.shipUnitController == shipUnitController)
        {
            foreach (var item in GetShipUnits())
            {
                if (item.GetBuff<Buff_ShopLocation>() != null)
                {
                    item.RemoveBuffPreview<Buff_ShopLocation>();
                }
            }
        }
    }
}
