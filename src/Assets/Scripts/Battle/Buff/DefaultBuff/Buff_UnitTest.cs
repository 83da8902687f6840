/*
 * Counts powers loaded onto its own unit. From the third load on, event 10020 on the battle panel,
 * if open, is marked successful. Preview only raises countPreview.
 */
using UnityEngine;

public class Buff_UnitTest : Buff,IPowerLoaded
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/UnitTest";

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/UnitTest";

        CreateExhibitController();
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_unit_test"));
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        // Power loads on any other unit are ignored.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        count.Value++;


        // The >= test means every load after the third calls SetSucc again.
        if (count.Value >= 3)
        {
            BattlePanel panel = UIManager.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);

            if (panel != null)
            {
                if (panel.eventPanel.eventID == 10020)
                {
                    panel.eventPanel.SetSucc();
                }
            }

        }
    }

    /// <summary>
    /// Preview never reports success.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        countPreview.Value++;

    }

}
