/*
 * Grants a random treasure at the end of each battle while a wanted process exists. The treasure
 * ID is added to the current wanted's list and the treasure is taken out of the remaining pool. On
 * losing, the buff is removed and, when the battle panel shows event 10001, that event is marked
 * failed.
 */
using Tool.Database;
using UnityEngine;

public class Buff_SecretTreasure : Buff,IBattleEnd, ILose
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/SecretTreasure";
        showNum = false;

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/SecretTreasure";
        showNum = false;

        CreateExhibitController();
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_treasure"));
    }

    public void OnBattleEnd()
    {
        // Without an active wanted process there is nowhere to record the treasure.
        if (WantedManager.Instance().wantedProcess == null)
        {
            return;
        }

        int treasureID = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null,null).ID;

        WantedManager.Instance().wantedProcess.currentWanted.treasureIDs.Add(treasureID);

        // Taking it out of the pool keeps later draws from offering this treasure again.
        WantedManager.Instance().wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(treasureID));
    }

    public void OnLose(DamageMaker damageMaker)
    {
        // Removal happens before the panel check and runs even when no battle panel is found.
        Remove();

        BattlePanel panel = UIManager.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);

        if (panel != null)
        {
            if (panel.eventPanel.eventID == 10001)
            {
                panel.eventPanel.SetFail();
            }
        }
    }
}
