/*
 * Applies a burn status to one ship unit: whenever power is loaded into that unit, its ship takes
 * 1 damage, while the preview path only marks 1 pending damage. Both the live and preview setups
 * start the stack count at 1.
 */
using UnityEngine;

public class Buff_Burn : Buff, ILoadPower
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Burn";

        this.CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Burn";

        this.CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        this.CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_burn"));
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

    public void OnLoadPower(PowerData powerData)
    {
        // Loads into other units reach this handler too, so only power whose target is the unit
        // carrying this buff causes the damage.
        if (powerData.shipUnitController == this.shipUnitController)
        {
            DamageMaker damageMaker = new DamageMaker(this.shipController, this.shipController, 1);
            damageMaker.Damage(true);
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController == this.shipUnitController)
        {
            this.shipController.SignDamagePreview( 1);
        }
    }
}
