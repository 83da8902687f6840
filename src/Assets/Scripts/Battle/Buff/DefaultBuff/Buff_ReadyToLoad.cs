/*
 * Shows an icon without a number on the unit, and the buff removes itself when its unit's power is
 * cleared.
 */
using UnityEngine;

public class Buff_ReadyToLoad : Buff,IClearPower
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/ReadyToLoad";
        showNum = false;

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/ReadyToLoad";
        showNum = false;

        CreateExhibitController();
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_load_warning"));
    }

    /// <summary>
    /// Any power clear ends the buff; no count is kept.
    /// </summary>
    public void OnClearPower()
    {
        Remove();
    }
}
