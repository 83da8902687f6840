/*
 * Lets the enemy load power onto this unit by setting enemyLoadable in InitData and clearing it in
 * Remove. It shows an icon without a number. While any power is being dragged, the icon is
 * enlarged and given an effect, and it is restored when the drag ends.
 */
using Lean.Localization;
using UnityEngine;

public class Buff_Permission : Buff
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Permission";
        showNum = false;

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Permission";
        showNum = false;

        CreateExhibitController();

    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        // These drag events are not filtered by unit, so every drag highlights this icon.
        EventCenter.Instance().AddEventListener<PowerController>(EventName.powerDragStart, DragStart);
        EventCenter.Instance().AddEventListener(EventName.powerDragEnd, DragEnd);
    }

    void DragStart(PowerController powerController)
    {
        // Scales the icon to 1.5 during the drag; DragEnd resets it to 1.
        exhibitController.image.transform.localScale = 1.5f * Vector3.one;

        UIManager.Instance().ImageEffect(exhibitController.image,2,0.5f);
    }

    void DragEnd()
    {
        exhibitController.image.transform.localScale =  Vector3.one;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        EventCenter.Instance().RemoveEventListener<PowerController>(EventName.powerDragStart, DragStart);
        EventCenter.Instance().RemoveEventListener(EventName.powerDragEnd, DragEnd);
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_accessible"));
    }

    protected override void InitData()
    {
        base.InitData();
        // Set as part of data initialisation, so the unit is enemy-loadable as long as the buff
        // exists.
        shipUnitController.enemyLoadable = true;
    }

    public override void Remove()
    {
        base.Remove();
        // Cleared after base removal, so the flag lasts exactly as long as the buff.
        shipUnitController.enemyLoadable = false;
    }


}
