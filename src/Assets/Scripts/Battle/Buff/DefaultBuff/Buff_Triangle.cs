/*
 * Counts powers loaded past over onto its own unit while once.Value is true. Every third one calls
 * the skill's OnTriangle (the skill must implement ITriangle), raises triangleTrigger and
 * subtracts 3. The icon sprite shows the remainder 0, 1 or 2. count's callback is hooked to
 * TriangleHandler, so each change updates the icon. Preview mirrors this with countPreview and
 * oncePreview. PreviewEndOver restores the sprite from the real count.
 */
using Rayark.Mast;
using UnityEngine;

public class Buff_Triangle : Buff,IPowerLoadedAfterOver
{
    /// <summary>
    /// Progress sprites for remainders 0, 1 and 2.
    /// </summary>
    Sprite triangle_0;
    Sprite triangle_1;
    Sprite triangle_2;

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Triangle";

        triangle_0 = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_0");
        triangle_1 = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_1");
        triangle_2 = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_2");

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Triangle";

        triangle_0 = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_0");
        triangle_1 = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_1");
        triangle_2 = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_2");

        CreateExhibitController();
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        // The icon starts on the empty sprite to match the count of 0.
        CreateExhibitControllerHandle(triangle_0);
    }

    protected override void InitData()
    {
        base.InitData();

        showNum = false;
        count.Value = 0;
        // Negative values are stored as 0.
        count.setLimitCallback += (val) => { return val >= 0 ? val : 0; };
        // Every count change goes through TriangleHandler and then TriangleHandle.
        count.callback += TriangleHandler;
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();

        showNum = false;
        countPreview.Value = 0;
        countPreview.setLimitCallback += (val) => { return val >= 0 ? val : 0; };
        countPreview.callback += TriangleHandlerPreview;
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        // Nothing is counted while once.Value is false.
        if (!once.Value)
        {
            return;
        }
        if (powerData.shipUnitController == shipUnitController)
        {
            // The increment itself reaches TriangleHandle through the count callback.
            count.Value += 1;
            EventCenter.Instance().EventTrigger(EventName.triangle, shipUnitController,powerData);
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (!oncePreview.Value)
        {
            return;
        }
        if (powerData.shipUnitController == shipUnitController)
        {
            countPreview.Value += 1;
            EventCenter.Instance().EventTrigger(EventName.trianglePreview, shipUnitController,powerData);
        }
    }

    public void TriangleHandler()
    {
        if (!once.Value)
        {
            return;
        }
        TriangleHandle();
    }

    public void TriangleHandle()
    {
        // At most one trigger per call. Going from 2 to 3 fires OnTriangle and leaves 0, which
        // shows the empty sprite.
        if (count.Value >= 3)
        {
            (shipUnitController.skill as ITriangle).OnTriangle();
            EventCenter.Instance().EventTrigger(EventName.triangleTrigger, shipUnitController);
            count.Value -= 3;
        }
        // default covers 0 and any value still at or above 3.
        switch (count.Value)
        {
            case 1:
                exhibitController.image.sprite = triangle_1;
                break;
            case 2:
                exhibitController.image.sprite = triangle_2;
                break;
            default:
                exhibitController.image.sprite = triangle_0;
                break;
        }
    }

    public void TriangleHandlerPreview()
    {
        if (!oncePreview.Value)
        {
            return;
        }
        TriangleHandlePreview();
    }

    public void TriangleHandlePreview()
    {
        if (countPreview.Value >= 3)
        {
            (shipUnitController.skill as ITriangle).OnTrianglePreview();
            EventCenter.Instance().EventTrigger(EventName.triangleTriggerPreview, shipUnitController);
            countPreview.Value -= 3;
        }
        switch (countPreview.Value)
        {
            case 1:
                exhibitController.image.sprite = triangle_1;
                break;
            case 2:
                exhibitController.image.sprite = triangle_2;
                break;
            default:
                exhibitController.image.sprite = triangle_0;
                break;
        }
    }

    /// <summary>
    /// After a preview ends the icon goes back to the real count's sprite.
    /// </summary>
    protected override void PreviewEndOver()
    {
        base.PreviewEndOver();

        switch (count.Value)
        {
            case 1:
                exhibitController.image.sprite = triangle_1;
                break;
            case 2:
                exhibitController.image.sprite = triangle_2;
                break;
            default:
                exhibitController.image.sprite = triangle_0;
                break;
        }
    }
}
