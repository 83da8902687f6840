/*
 * Grants coins to the active wanted process at the end of a player turn, unless one of this unit's
 * slots holds power whose source still has a power controller. The buff removes itself at the
 * start of round 3.
 */
using UnityEngine;

public class Buff_CheckLoad : Buff, IPlayerTurnEnd, IPlayerTurnInit
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/CheckLoad";

        //*关键，预览不显示
        this.showNum = false;

        this.CreateExhibitController();
    }

    //**关键！！
    //**关键！！
    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/CheckLoad";

        this.CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        this.CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_unit_starcoin"));
    }

    public void OnPlayerTurnEnd()
    {
        foreach (var item in this.shipUnitController.unitSlots)
        {

            // Each step is null-guarded; the first slot found with such power ends the method
            // without granting anything.
            if (item.powerData != null)
            {
                if (item.powerData.from != null)
                {
                    if (item.powerData.from.powerController != null)
                    {
                        return;
                    }
                }
            }

        }
        // Coins are added only when a wanted process exists and has a current wanted entry.
        if (WantedManager.Instance().wantedProcess != null)
        {
            if (WantedManager.Instance().wantedProcess.currentWanted != null)
            {
                WantedManager.Instance().wantedProcess.AddCoin(8);
            }
        }



    }

    public void OnPlayerTurnInit()
    {
        // The equality check means removal happens only when the round is exactly 3.
        if (BattleManager.Instance().round == 3)
        {
            this.shipUnitController.RemoveBuff(this);
        }
    }
}
