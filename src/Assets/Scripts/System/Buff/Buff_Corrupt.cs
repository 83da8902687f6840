/*
 * Makes a unit's ship damage itself by 1 at each player turn, with the ship as both source and
 * target. The stack count starts at 1 in both live and preview setups, and showNum is turned off.
 */
using UnityEngine;

public class Buff_Corrupt : Buff, IPlayerTurn
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Corrupt";

        //*关键，预览不显示
        this.showNum = false;

        this.CreateExhibitController();
    }

    //**关键！！
    //**关键！！
    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Corrupt";

        this.showNum = false;
        this.CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        this.CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_corrupt"));
    }

    protected override void InitData()
    {
        base.InitData();

        this.count.Value = 1;
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        this.countPreview.Value = 1;
    }

    public void OnPlayerTurn()
    {
        // The damage is fixed at 1 and does not read the stack count.
        DamageMaker damageMaker = new DamageMaker(this.shipController, this.shipController, 1);
        damageMaker.Damage(true);
    }
}
