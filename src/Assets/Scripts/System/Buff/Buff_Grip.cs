/*
 * Blocks the next attempt to load energy into its unit: the energy is marked unloadable, any power
 * controller attached to it is consumed, and the buff removes itself, so it acts once. It is also
 * removed when the unit's power is cleared.
 */
using UnityEngine;

public class Buff_Grip : Buff, ITryLoadPower, IClearPower
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Grip";

        //*关键，预览不显示
        this.showNum = false;

        this.CreateExhibitController();
    }

    //**关键！！
    //**关键！！
    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Grip";

        this.showNum = false;
        this.CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        this.CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_grip"));
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        // Try-load notices reach other units as well, so only attempts aimed at the unit carrying
        // this buff are blocked.
        if (shipUnitController == this.shipUnitController)
        {
            energyData.energyDataLoadInfo.loadable = false;

            if (energyData.powerController != null)
            {
                energyData.powerController.ConsumePowerController();
            }
            this.Remove();
        }
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (shipUnitController == this.shipUnitController)
        {
            energyData.energyDataLoadInfo.loadable = false;

            if (energyData.powerController != null)
            {
                // The preview path uses the preview consume and removal calls, leaving the live
                // buff and power as they are.
                energyData.powerController.ConsumePowerControllerPreview();
            }
            this.RemovePreview();
        }
    }

    public void OnClearPower()
    {
        this.Remove();
    }
}
