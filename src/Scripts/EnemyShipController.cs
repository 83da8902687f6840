/*
 * Sets up and runs an enemy ship on top of the shared ship controller. InitController attaches a
 * break system and adds one damage preview value per grid row. It creates an AI controller named
 * in the ship asset, loads the asset's moves and notices into AISequence, and subscribes to
 * preview events that OnDestroy removes. ReplaceUnit swaps the unit in one cell and registers it
 * with AISequence. The teleport methods swap two cells for a preview and can swap them back.
 */
using System.Linq;
using UnityEngine;
using Utils;

//飞船控制类，用与对敌方飞船相关的控制，继承shipbasecontroller基类
public class EnemyShipController : ShipController
{
    public AISequence AISequence = new AISequence();
    public AIController AIController;
    public BreakSystem breakSystem;

    public Vector2Int startCoor;
    public ShipCell startCell;

    public ShipCell enterCell;

    //初始化飞船控制器
    public override void InitController(ShipData shipData)
    {
        // The side flag and break system are set before the base initialisation runs.
        playerflag = false;
        EnemyShipData enemyShipData = shipData as EnemyShipData;

        //敌方飞船单位附加破防系统
        breakSystem = BreakSystem.AddBreakSystem(enemyShipData, this);

        //飞船控制器赋值
        base.InitController(shipData);

        //飞船伤害预览赋值
        for (int i = 0; i < shipData.grid.height; i++)
        {
            // A grid of height 5 gives five entries in each list, all starting at 0.
            DynamicValue<int> dynamicValue = new DynamicValue<int>(0);
            staticDamagePreviews.Add(dynamicValue);
            staticDamagePreviewsLines.Add(dynamicValue);
        }

        //敌方飞船类型，ai控制器处理
        if (enemyShipData.shipAsset.controller != null)
        {
            // The asset names the AI type as a string. An unknown name falls back to the base
            // AIController, an already set AIController is kept, and a null name leaves AI unset.
            System.Type aiController = System.Type.GetType(enemyShipData.shipAsset.controller);
            if (aiController != null && AIController == null)
            {
                AIController = System.Activator.CreateInstance(aiController) as AIController;
                AIController.Init(enemyShipData , this, AISequence);
            }
            else if (aiController == null && AIController == null)
            {
                AIController = new AIController();
                AIController.Init(enemyShipData, this, AISequence);
            }
        }

        //初始化敌方飞船的动作执行顺序
        AISequence.shipController = this;
        AISequence.InitMovesAndNotices(new MoveProcess(enemyShipData.shipAsset.moves.ToList()), new NoticeProcess(enemyShipData.shipAsset.notices.ToList()));

        //上一轮预览完毕，检查伤害预览
        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);

        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewOver);
    }

    /// <summary>
    /// 替换ai单位
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="LV"></param>
    /// <param name="coor"></param>
    public ShipUnitController ReplaceUnit(int ID, int LV, Vector2Int coor,AIProcess aiProcess = null)
    {
        var cell = shipData.grid.GetContent(coor.x, coor.y);

        var shipUnitController = cell.shipUnitController;

        //清除旧的单位技能
        if (shipUnitController != null)
        {
            shipUnitController.skill.RemoveListener();
        }

        //构建新的单位;保证锚点不会变高
        UnitData unitData = new UnitData(ID, LV);

        //替换
        if(shipUnitController==null)
        {
            // An empty cell gets a fresh unit equipped regardless of limits and returns at once,
            // skipping the AISequence registration below.
            cell.EquipShipUnitIgnoreLimit(unitData);
            cell.shipUnitController.skill.OnInitProperty(false);
            return cell.shipUnitController;
        }
        foreach (var item in shipUnitController.GetLoadedPowerData())
        {
            // Only white power is taken off the old unit before its data is replaced.
            if (item.powerColor == PowerColor.White)
            {
                shipUnitController.RemoveSlotPower(item);
            }
        }
        shipUnitController.unitData = unitData;
        //添加技能
        shipUnitController.AddSkill();

        // Slots and their cache are cleared and rebuilt so the slot layout follows the new unit
        // data.
        shipUnitController.unitSlots.Clear();
        shipUnitController.unitSlotsChache.Clear();
        shipUnitController.InitShipUnitSlot();

        //cell更换数据
        cell.unitData = unitData;
        cell.obj = shipUnitController.gameObject;
        shipUnitController.shipUnitVisual.RefreshShipUnitVisual(shipUnitController, shipUnitController.shipController.playerflag);

        //控制器初始化
        shipUnitController.skill.OnInitController(shipUnitController);

        shipUnitController.skill.OnInitProperty(false);

        //特效
        ShipBaseVisual.EquiptVFX(cell);

        //添加AI

        if (aiProcess == null)
            aiProcess = new AIProcess(null, 0,false);

        // Without a supplied process, the unit is registered with a default AIProcess of null
        // powers, order 0 and loadPreview false.
        AISequence.AddAISequence(cell.shipUnitController as EnemyShipUnitController, aiProcess);

        return shipUnitController;
    }

    //飞船在销毁的时候精简资源
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (AIController != null)
        {
            AIController.RemoveListener();
        }
        if (breakSystem != null)
        {
            breakSystem.RemoveListener();
        }

        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewOver);
        TeleportClear();
    }

    public void StartTeleportPreview(ShipCell startCell,ShipCell endCell)
    {
        //连续执行有问题,先清理
        if (this.startCell != null)
        {
            // A preview still active is reverted first, so successive previews do not pile up
            // swaps.
            TeleportPreviewOver();
        }

        this.startCell = startCell;
        this.enterCell = endCell;


        // The start coordinate is saved before the swap, because TeleportPreview changes
        // startCell.coor.
        this.startCoor = startCell.coor;

        TeleportPreview(startCoor, endCell.coor);
    }

    public void TeleportPreviewOver()
    {
        if (startCell == null)
        {
            return;
        }

        // After a swap, startCell.coor holds the end coordinate. With start (1, 2) and end (3, 2)
        // it reads (3, 2), so swapping back restores both cells and clears the record. If nothing
        // moved, the record is kept.
        if (startCell.coor != startCoor)
        {
            TeleportPreview(startCell.coor, startCoor);
            TeleportClear();
        }
    }

    private void TeleportPreview(Vector2Int coor, Vector2Int targetCoor)
    {
        if (coor == targetCoor)
            return;
        ShipCell start = shipData.grid.GetContent(coor.x, coor.y);
        ShipCell end = shipData.grid.GetContent(targetCoor.x, targetCoor.y);
        // The objects trade places on screen. The grid array entries and the cells' coor fields
        // are then swapped, so coordinate lookups match what is shown.
        Vector3 startWorldPos = shipData.grid.GetWorldPosition(start.coor.x, start.coor.y) + Define.halfCell;
        Vector3 endWorldPos = shipData.grid.GetWorldPosition(end.coor.x, end.coor.y) + Define.halfCell;

        if (start.obj != null)
            start.obj.transform.position = endWorldPos;
        if (end.obj != null)
            end.obj.transform.position = startWorldPos;
        // 交換 Coor 映射值
        UtilsClass.Swap(ref shipData.grid.gridArray[shipData.grid.GetIndex(start.coor.x, start.coor.y)], ref shipData.grid.gridArray[shipData.grid.GetIndex(end.coor.x, end.coor.y)]);
        //交換自身属性值
        UtilsClass.Swap(ref start.coor, ref end.coor);
    }

    public void TeleportClear()
    {
        startCell = null;
        enterCell = null;
    }

    public void StartTeleportForce(Vector2Int coor, Vector2Int coorEnd)
    {
        // Swaps without recording start cells, so TeleportPreviewOver does not undo it.
        TeleportPreview(coor, coorEnd);
    }
}
