/*
 * Drives one ship in battle. It builds a row-indexed set of attack line containers, creates the
 * visuals and subscribes to preview events. It then moves the ship grid with tweens, takes damage
 * on the shield before HP, and plays the death tilt and dissolve. It also upgrades, removes, swaps
 * and restores units in grid cells. Real state lives in shipData, while previews work on the
 * previewCurrent* copies and DynamicValue totals. Those copies are reset on previewStart and the
 * totals are zeroed on previewEnd. Every listener added in InitController and InitPreview is
 * removed again in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using DG.Tweening;
using Utils;
using UnityEngine.UI;
using Febucci.UI.Core;
using UnityEngine.Rendering;
using UnityEngine.VFX;

/// <summary>
/// The move methods tell PlayerShipController and EnemyShipController apart with type checks to
/// pick which BattleManager grid to adjust.
/// </summary>
public class ShipController : ShipBaseController
{
    public ShipVisual shipVisual;
    /// <summary>
    /// DissolveEffect walks this list to hide any charge effect still active when the ship dies.
    /// </summary>
    public List<LaserController> laserControllers = new();
    // Controller个体预览伤害
    public DynamicValue<int> damagePreview;
    /// <summary>
    /// Sums the shield gain actually applied to previewCurrentShield during one preview. It is
    /// created on first use and zeroed on previewEnd.
    /// </summary>
    public DynamicValue<int> shieldHealPreview;
    /// <summary>
    /// Sums raw break damage over a preview and is also zeroed on previewEnd.
    /// </summary>
    public DynamicValue<int> breakDamagePreview;
    // 装配修改预览状态变量
    public List<DynamicValue<int>> staticDamagePreviews = new();
    public List<DynamicValue<int>> staticDamagePreviewsExtra = new();
    public List<DynamicValue<int>> staticDamagePreviewsLines = new();
    public List<DynamicValue<int>> staticBreakCountPreviews = new();
    /// <summary>
    /// These copies are taken from shipData on each previewStart. Preview damage and shield heal
    /// change the shield and HP copies by ref, so the real values in shipData stay untouched.
    /// </summary>
    public int previewCurrentShield;
    public int previewCurrentHP;
    public int previewCurrentMove;
    public int previewCurrentExchange;
    // 攻击装配line计算容器
    public Dictionary<int, PowerDataLineContainer> powerDataLineContainers = new();
    /// <summary>
    /// Holds one container per unit. SignInUnitSetDataLine keeps the first container registered for
    /// a unit.
    /// </summary>
    public Dictionary<ShipUnitController, PowerDataLineContainer> unitSetDataLine = new();
    // 装配破坏预览状态变量
    public List<ShipUnitController> shipUnitControllersAdd = new();
    /// <summary>
    /// Units hidden by RemoveUnitPreview; OnStartPreviewOver puts them back in their cells.
    /// </summary>
    public List<ShipUnitController> shipUnitControllersRemove = new();
    /// <summary>
    /// The running move tween. It is killed before a new move starts so two tweens never drive the
    /// transform at once.
    /// </summary>
    private Tween moveTween;
    private Vector3 targetPosition;
    /// <summary>
    /// Net rows shifted during a preview. Two preview moves of +1 give 2, and OnMovePreviewEnd then
    /// shifts the grid by -2.
    /// </summary>
    public int previewMoveDir;

    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);
        // Dictionary.Add throws on a duplicate key, so the containers are cleared to let a second
        // init rebuild them.
        powerDataLineContainers.Clear();
        for (int h = 0; h < shipData.grid.height; h++)
        {
            powerDataLineContainers.Add(h, new PowerDataLineContainer(this, h));
        }
        isDead = false;
        SetShipVisual();
        InitPreview();
        // HealEffect is attached here and detached in OnDestroy.
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.hpHealed, HealEffect);
        return;
    }

    public override void SetShipVisual()
    {
        // A new ShipVisual is built on every call, and the lasers are initialised against this
        // controller.
        shipVisual = new ShipVisual(this, shipData);
        shipVisual.shipMod.InitLaser(this);
        if (shipVisual.shipMod.movingTrailSpotFather != null)
        {
            shipVisual.shipMod.movingTrailSpotFather.gameObject.SetActive(true);
        }
    }

    public void MoveCDReady()
    {
        GetComponentInChildren<ShipMoveCell>().MoveReset();
    }
    // 船只移动 => 动画实现 格子实际移动 更新Grid位置
    public void OnMove(int y)
    {
        if (moveTween != null)
        {
            // Kill(false) stops the tween without jumping to its end, so an interrupted move's
            // OnComplete never runs. Only the last move refreshes the power display.
            moveTween.Kill(false);
        }
        if(this is PlayerShipController)
        {
            Singleton<BattleManager>.Instance().AdjustPlaperGridPosition(y);
        } else if(this is EnemyShipController)
        {
            Singleton<BattleManager>.Instance().AdjustEnemyGridPosition(y);
        }
        // The offset acts as relative, because OnMovePreviewEnd undoes preview shifts by passing
        // the negated sum.
        shipData.grid.SetGridWorldPosition(0, y);
        // The target is the world position of the ship's centre cell after the grid has shifted.
        targetPosition = shipData.grid.GetWorldPosition(shipData.shipCenter.x, shipData.shipCenter.y);
        moveTween = transform.DOMove(targetPosition, 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.updatePowerShow);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        });
        Singleton<EventCenter>.Instance().EventTrigger(EventName.moved, this, y);
        if (playerflag)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Ship_Move_Left");
        } else
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Ship_Move_Right");
        }
    }
    // 单位预览船只移动 => 船影动画实现 格子实际移动 更新Grid位置
    public void OnMovePreview(int y)
    {
        previewMoveDir += y;
        if (this is PlayerShipController)
        {
            Singleton<BattleManager>.Instance().AdjustPlaperGridPosition(y);
        }
        if (this is EnemyShipController)
        {
            Singleton<BattleManager>.Instance().AdjustEnemyGridPosition(y);
        }
        this.shipData.grid.SetGridWorldPosition(0, y);
        shipVisual.shipMod.MoveShadowByDir(previewMoveDir);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.movedPreview, this, y);
    }
    // 单位预览移动结束
    public void OnMovePreviewEnd()
    {
        if (previewMoveDir != 0)
        {
            if (this is PlayerShipController)
            {
                Singleton<BattleManager>.Instance().AdjustPlaperGridPosition(-previewMoveDir);
            }
            if (this is EnemyShipController)
            {
                Singleton<BattleManager>.Instance().AdjustEnemyGridPosition(-previewMoveDir);
            }
            this.shipData.grid.SetGridWorldPosition(0, -previewMoveDir);
        }
        previewMoveDir = 0;
        shipVisual.shipMod.ClearMoveShadowTween();
    }

    // EVENT方法
    void SetPreviewOnStart(ShipUnitController shipUnitController)
    {
        previewCurrentHP = shipData.currentHP;
        previewCurrentShield = shipData.currentShield;
        previewCurrentMove = shipData.currentMove;
        previewCurrentExchange = shipData.currentExchange;
    }

    /// <summary>
    /// The accumulators are created lazily, so each one is checked before being zeroed. The
    /// previewCurrent* copies are left as they are until the next previewStart.
    /// </summary>
    void ClearPreviewOnEnd()
    {
        if (damagePreview != null)
        {
            damagePreview.Value = 0;
        }
        if (shieldHealPreview != null)
        {
            shieldHealPreview.Value = 0;
        }
        if (breakDamagePreview != null)
        {
            breakDamagePreview.Value = 0;
        }
    }

    /// <summary>
    /// TakeDamagePreview lowers the preview shield and HP copies, and the amount it returns is
    /// added to the running total.
    /// </summary>
    public void SignDamagePreview(int damage)
    {
        if (damagePreview == null)
        {
            damagePreview = new(0);
        }
        damagePreview.Value += TakeDamagePreview(damage);
    }

    /// <summary>
    /// SetCurrentShield_BattlePreview updates previewCurrentShield through the ref. Its return
    /// value replaces heal before being added to the total.
    /// </summary>
    public void SignShieldHealPreview(int heal)
    {
        if (shieldHealPreview == null)
        {
            shieldHealPreview = new(0);
        }
        heal = shipData.SetCurrentShield_BattlePreview(ref previewCurrentShield, heal);
        shieldHealPreview.Value += heal;
    }

    /// <summary>
    /// Passes the damage to the enemy break system's preview and adds the unmodified damage to
    /// breakDamagePreview.
    /// </summary>
    public void SignBreakDamagePreview(int damage)
    {
        if (breakDamagePreview == null)
        {
            breakDamagePreview = new(0);
        }
        (this as EnemyShipController).breakSystem.BreakCountPreview(damage);
        breakDamagePreview.Value += damage;
    }

    void InitPreview()
    {
        // The snapshot is taken before subscribing so the preview copies hold real values before
        // any preview event arrives.
        SetPreviewOnStart(null);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, ClearPreviewOnEnd);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, SetPreviewOnStart);
    }

    /// <summary>
    /// Returns null when the grid gives no cell for the position or the cell holds no unit.
    /// </summary>
    public ShipUnitController FindShipUnitController(Vector3 worldPosition)
    {
        var shipCell = shipData.grid.GetContent(worldPosition);
        if (shipCell == null || shipCell.shipUnitController == null)
        {
            return null;
        }
        return shipCell.shipUnitController;
    }

    /// <summary>
    /// Visits every grid cell and matches on the unit's own coor.y rather than the cell's. It
    /// returns an empty list when no unit is on row y.
    /// </summary>
    public List<ShipUnitController> FindShipUnitControllerByLine(int y)
    {
        var shipUnitControllers = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) =>
        {
            if (shipCell.shipUnitController != null)
            {
                if (shipCell.shipUnitController.coor.y == y)
                {
                    shipUnitControllers.Add(shipCell.shipUnitController);
                }
            }
        });
        return shipUnitControllers;
    }

    /// <summary>
    /// Damage drains the shield first and only the overflow reaches HP. With shield 5 and damage 3,
    /// tempShield is 2, so the shield result is returned at once: HP is untouched and no dead check
    /// runs. With shield 5 and damage 8, the shield is emptied and damage2 = 3 goes to HP. The
    /// return value is the sum of what the Set*_Battle calls report.
    /// </summary>
    public int TakeDamage(int damage, bool checkDead = true)
    {
        var tempShield = shipData.currentShield - damage;
        var damage2 = damage - shipData.currentShield;
        var takeDamage = 0;
        if (damage > 0)
        {
            body.DOShakePosition(0.3f, 0.2f, 10, 90, false, true).OnComplete(() =>
            {
                // The shake ends by snapping the body back to its local origin so repeated hits
                // cannot leave it drifted.
                body.transform.localPosition = Vector3.zero;
            });
        }

        if (shipData.currentShield > 0)
        {
            // When damage equals the shield exactly, tempShield is 0, so the else branch empties
            // the shield. damage2 is then 0, so HP is untouched.
            if (tempShield > 0)
            {
                return shipData.SetCurrentShield_Battle(-damage);
            }
            else
            {
                takeDamage += shipData.SetCurrentShield_Battle(-shipData.currentShield);
            }
        }

        if (damage2 > 0)
        {
            takeDamage += shipData.SetHP_Battle(-damage2);
        }

        if (shipData.currentHP <= 0)
        {
            isDead = true;
        }

        // Passing checkDead false lets a caller apply several hits before running the
        // BattleManager death checks itself.
        if (checkDead)
        {
            Singleton<BattleManager>.Instance().DeadCheck();
            Singleton<BattleManager>.Instance().DeadEndEffect();
        }

        return takeDamage;
    }

    /// <summary>
    /// Mirrors TakeDamage on the previewCurrent* copies. It has no shake, no dead flag and no death
    /// check.
    /// </summary>
    private int TakeDamagePreview(int damage)
    {
        var tempShield = previewCurrentShield - damage;
        var damage2 = damage - previewCurrentShield;
        var takeDamage = 0;

        if (previewCurrentShield > 0)
        {
            if (tempShield > 0)
            {
                return shipData.SetCurrentShield_BattlePreview(ref previewCurrentShield, -damage);
            }
            else
            {
                takeDamage += shipData.SetCurrentShield_BattlePreview(ref previewCurrentShield, -previewCurrentShield);
            }
        }

        if (damage2 > 0)
        {
            takeDamage += shipData.SetHP_BattlePreview(ref previewCurrentHP, -damage2);
        }

        return takeDamage;
    }

    /// <summary>
    /// Returns true only on the first call after the ship is marked dead; the dying flag turns
    /// later calls into false. The sign of hitSide picks the tilt: negative gives -6 to -3 degrees,
    /// positive gives 3 to 6, and zero gives -3 to 3.
    /// </summary>
    public bool DeadCheck(int hitSide = 0)
    {

        if (isDead)
        {
            if (dying)
            {
                return false;
            }
            dying = true;
            var destroyTime = Define.shipDestroyTime;
            // The canvas is unparented so it does not rotate with the hull. It drifts on its own
            // tween and is destroyed after twice the destroy time.
            shipCanvas.transform.SetParent(null);
            Destroy(shipCanvas.gameObject, destroyTime * 2);
            float randomAngel = 0;
            if (hitSide < 0)
            {
                randomAngel = UtilsClass.SystemRandom(-6f, -3f);
            } else if (hitSide > 0)
            {
                randomAngel = UtilsClass.SystemRandom(3f, 6f);
            } else
            {
                randomAngel = UtilsClass.SystemRandom(-3f, 3f);
            }
            transform.DORotate(new Vector3(0, 0, randomAngel), destroyTime).SetEase(Ease.InCubic);
            // The player ship drifts left and the enemy ship drifts right, and the opposing ship's
            // bar panel fades.
            if (playerflag)
            {
                Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.Fade();
                shipCanvas.transform.DOMove(transform.position + Vector3.left, destroyTime);
                transform.DOMove(transform.position + Vector3.left, destroyTime);
            }
            else
            {
                Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.Fade();
                shipCanvas.transform.DOMove(transform.position + Vector3.right, destroyTime);
                transform.DOMove(transform.position + Vector3.right, destroyTime);
            }
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Flyby/Flyby_Afterbattle");
            // The dissolve starts 0.2 s into the tilt-and-drift animation.
            Invoke(nameof(DissolveEffect), 0.2f);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides the hull particle and any active laser charge effect. It then spawns the ShipDestroy
    /// effect scaled by the ship's height in cells and dissolves the body over shipDestroyTime with
    /// a ramp picked by SystemRandom(1, 5).
    /// </summary>
    void DissolveEffect()
    {
        if (shipVisual.shipMod.particle != null)
        {
            shipVisual.shipMod.particle.gameObject.SetActive(false);
        }
        foreach (var laserController in laserControllers)
        {
            if (laserController.chargeEffect.activeSelf)
            {
                laserController.chargeEffect.gameObject.SetActive(false);
            }
        }
        var e = Singleton<UIManager>.Instance().VFXEffect("ShipDestroy", transform.position + Define.cellSizeCenterOffset, 2f);
        var vfx = e.GetComponent<VisualEffect>();
        vfx.SetInt("ShipScale", shipData.shipSize.y);
        vfx.GetComponent<VisualEffect>().SetInt("ShipScale", shipData.shipSize.y);
        shipVisual.barPanel.Fade();
        if (playerflag)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Battle/ShipCollapse");
        }
        var index = UtilsClass.SystemRandom(1, 5);
        DissvoleGameObject(body.gameObject, Materials.CreateMaterial(FilePath.dissvole_ShipRamp + index), Define.shipDestroyTime);
    }

    /// <summary>
    /// Kills transform tweens and clears grid listeners. It then removes the same three EventCenter
    /// listeners added in InitController and InitPreview, so a destroyed ship receives no more
    /// events.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        transform.DOKill();
        shipData.grid.ClearListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, ClearPreviewOnEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, SetPreviewOnStart);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.hpHealed, HealEffect);
    }

    /// <summary>
    /// CloneUp returning null means there is nothing to upgrade, and the method returns without
    /// changes. Otherwise the old skill's listeners are removed before unitData is swapped. The
    /// skill, slots and visual are then rebuilt from the new data, and the cell's unitData is
    /// updated last.
    /// </summary>
    public void UpgradeUnit(UnitData unitData, Vector2Int coor)
    {

        var newUnitData = UnitData.CloneUp(unitData);
        if (newUnitData == null)
        {
            return;
        }
        var shipCell = shipData.grid.GetContent(coor.x, coor.y);
        var shipUnitController = shipCell.shipUnitController;
        // 移除升级前单位白色武器
        foreach (var powerData in shipUnitController.GetLoadedPowerData())
        {
            if (powerData.powerColor == PowerColor.White)
            {
                shipUnitController.RemoveSlotPower(powerData);
            }
        }

        if (shipUnitController != null)
        {
            shipUnitController.skill.RemoveListener();
        }
        shipUnitController.unitData = newUnitData;
        shipUnitController.AddSkill();
        shipUnitController.unitSlots.Clear();
        shipUnitController.unitSlotsChache.Clear();
        shipUnitController.InitShipUnitSlot();
        shipUnitController.shipUnitVisual.RefreshShipUnitVisual(shipUnitController, shipUnitController.shipController.playerflag);
        shipUnitController.skill.OnInitController(shipUnitController);
        shipUnitController.skill.OnInitProperty(true);
        shipCell.unitData = newUnitData;
        ShipBaseVisual.EquiptVFX(shipCell);

    }

    /// <summary>
    /// The destroying flag makes repeat calls no-ops. destroyUnit fires while the unit is still
    /// linked to its cell. The unit is then unlinked from the cell and the list at once. Its
    /// components are destroyed after the frame ends, and its GameObject after a 0.5 s dissolve.
    /// </summary>
    public void RemoveUnit(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }
        if (shipUnitController.destroying)
        {
            return;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyUnit, shipUnitController);
        var unitObj = shipUnitController.gameObject;
        shipUnitController.shipCell.shipUnitController = null;
        shipUnitController.shipCell.obj = null;
        shipData.grid.GetContent(shipUnitController.coor.x, shipUnitController.coor.y).EquipShipUnit(null);
        shipUnitControllers.Remove(shipUnitController);
        shipUnitController.destroying = true;
        // The coroutine runs on MonoManager rather than on this ship, so it is not tied to this
        // controller's lifetime.
        Singleton<MonoManager>.Instance().StartCoroutine(RemoveNextFrame(shipUnitController));
        DissvoleGameObject(unitObj, Materials.CreateMaterial(FilePath.dissvoleRamp), 0.5f);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyUnitAfter, shipUnitController);
    }

    /// <summary>
    /// Unlinks the unit from its cell and the unit list and shows the destroy preview without
    /// destroying anything. Recording the unit in shipUnitControllersRemove lets OnStartPreviewOver
    /// put it back.
    /// </summary>
    public void RemoveUnitPreview(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyUnitPreview, shipUnitController);
        shipUnitController.shipCell.obj = null;
        shipUnitController.shipCell.shipUnitController = null;
        shipUnitControllers.Remove(shipUnitController);
        DestroyPreviewOn(shipUnitController);
        shipUnitControllersRemove.Add(shipUnitController);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyUnitAfterPreview, shipUnitController);
    }

    /// <summary>
    /// Does nothing if the grid gives no cell for the coordinate. Otherwise it removes any unit on
    /// the cell, updates the visual and sets the cell status to None.
    /// </summary>
    public void DestroyCell(Vector2Int coor)
    {
        var shipCell = shipData.grid.GetContent(coor.x, coor.y);
        if (shipCell == null)
        {
            return;
        }
        if (shipCell.shipUnitController != null)
        {
            RemoveUnit(shipCell.shipUnitController);
        }
        shipVisual.DestroyCell(shipCell);
        shipCell.shipCellStatus = ShipCellStatus.None;
        return;
    }

    /// <summary>
    /// Destroys only the unit's components (slot visuals, skill handler, visual and the controller
    /// itself), not its GameObject. Any exception is logged and rethrown.
    /// </summary>
    protected void RemoveUnitHandle(ShipUnitController shipUnitController)
    {
        try
        {
            shipUnitController.destroyed = true;
            shipUnitController.skill.RemoveListener();
            foreach (var slot in shipUnitController.unitSlots)
            {
                Destroy(slot.slotVisual);
            }
            if (shipUnitController.shipUnitSkillActiveHandler != null)
            {
                Destroy(shipUnitController.shipUnitSkillActiveHandler);
            }
            Destroy(shipUnitController.shipUnitVisual);
            Destroy(shipUnitController);
        }
        catch (Exception)
        {
            DebugLog.LogError("Destroy Error");
            throw;
        }
    }

    /// <summary>
    /// Slot visuals are switched off at once. Component destruction waits until the end of the
    /// frame so code still running in this frame can use the unit.
    /// </summary>
    IEnumerator RemoveNextFrame(ShipUnitController shipUnitController)
    {
        foreach (var slot in shipUnitController.unitSlots)
        {
            slot.slotVisual.off = true;
        }
        yield return StaticTool.waitForEndOfFrame;
        RemoveUnitHandle(shipUnitController);
    }

    public void DestroyPreviewOn(ShipUnitController target)
    {
        target.shipUnitVisual.shipUnitMod.DestroyPreviewOn();
    }

    public void DestroyPreviewOff(ShipUnitController target)
    {
        target.shipUnitVisual.shipUnitMod.DestroyPreviewOff();
    }

    /// <summary>
    /// One material is shared by every sprite and image, so a single tween of _Process from 0 to 1
    /// drives the whole dissolve. Particles, VFX, text and 2D lights are turned off instead of
    /// being faded. The target is destroyed at the end unless it is already gone.
    /// </summary>
    void DissvoleGameObject(GameObject target, Material dissvole, float dissolveTime)
    {
        foreach (var spriteRenderer in target.GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.material = dissvole;
        }
        foreach (var particle in target.GetComponentsInChildren<ParticleSystem>())
        {
            particle.gameObject.SetActive(false);
        }
        foreach (var vfx in target.GetComponentsInChildren<VisualEffect>())
        {
            vfx.gameObject.SetActive(false);
        }
        foreach (var textMeshProUGUI in target.GetComponentsInChildren<TextMeshProUGUI>())
        {
            textMeshProUGUI.gameObject.SetActive(false);
        }
        foreach (var textMeshPro in target.GetComponentsInChildren<TextMeshPro>())
        {
            textMeshPro.gameObject.SetActive(false);
        }
        foreach (var light2D in target.GetComponentsInChildren<UnityEngine.Rendering.Universal.Light2D>())
        {
            light2D.enabled = false;
        }
        foreach (var image in target.GetComponentsInChildren<Image>())
        {
            image.material = dissvole;
        }
        Materials.SetFloat(dissvole, "_Process", 0, 1, dissolveTime, Ease.Linear, () =>
        {
            if (target != null)
            {
                Destroy(target);
            }
        });
    }

    /// <summary>
    /// Swaps the two cells' objects on screen, then swaps the grid array slots and the cells' coor
    /// fields together. If cell A sat at (0,1) and cell B at (2,1), the slot for (0,1) then holds B
    /// and B.coor becomes (0,1), so lookups by coordinate and coor agree.
    /// </summary>
    public void Exchange(Vector2Int coor, Vector2Int targetCoor)
    {
        var shipCell = shipData.grid.GetContent(coor.x, coor.y);
        var targetCell = shipData.grid.GetContent(targetCoor.x, targetCoor.y);
        var sourcePos = shipCell.obj.transform.position;
        var targetPos = targetCell.obj.transform.position;
        shipCell.obj.transform.position = targetPos;
        targetCell.obj.transform.position = sourcePos;
        UtilsClass.Swap(ref shipData.grid.gridArray[shipData.grid.GetIndex(shipCell.coor.x, shipCell.coor.y)], ref shipData.grid.gridArray[shipData.grid.GetIndex(targetCell.coor.x, targetCell.coor.y)]);
        UtilsClass.Swap(ref shipCell.coor, ref targetCell.coor);
        Singleton<UIManager>.Instance().VFXUIEffect("UI_Exchange", targetPos, 1f);
        Singleton<UIManager>.Instance().VFXUIEffect("UI_Exchange", sourcePos, 1f);
    }

    public void SignInUnitSetDataLine(ShipUnitController shipUnitController, PowerDataLineContainer unitLineContainer)
    {
        if (!unitSetDataLine.ContainsKey(shipUnitController))
        {
            unitSetDataLine.Add(shipUnitController, unitLineContainer);
        }
    }

    /// <summary>
    /// Removing a unit that was never signed in leaves the dictionary unchanged.
    /// </summary>
    public void SignOutUnitSetDataLine(ShipUnitController shipUnitController)
    {
        unitSetDataLine.Remove(shipUnitController);
    }

    /// <summary>
    /// Empties both lists so each preview records only its own added and removed units.
    /// </summary>
    protected void OnStartPreviewStart(ShipUnitController shipUnitController)
    {
        shipUnitControllersAdd.Clear();
        shipUnitControllersRemove.Clear();
    }

    protected void OnStartPreviewOver(ShipUnitController shipUnitController)
    {
        // 正式移除 在前面是为了显示移除位格不会赋予新的颜色
        foreach (var shipUnitController2 in shipUnitControllersAdd)
        {
            // Added units get no destroy event and no dissolve. Their components are destroyed at
            // once.
            RemoveUnitPreviewAdd(shipUnitController2);
        }
        shipUnitControllersAdd.Clear();
        foreach (var shipUnitController1 in shipUnitControllersRemove)
        {
            // Removed units are relinked first and then have their destroy preview switched off.
            AddUnitPreivewRemove(shipUnitController1);
            DestroyPreviewOff(shipUnitController1);
        }
        shipUnitControllersRemove.Clear();
    }

    // 预览时临时移除的装配
    protected void RemoveUnitPreviewAdd(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }
        shipData.grid.GetContent(shipUnitController.coor.x, shipUnitController.coor.y).EquipShipUnit(null);
        shipUnitControllers.Remove(shipUnitController);
        RemoveUnitHandle(shipUnitController);
    }
    // 预览时临时移除装配的重新添加
    protected void AddUnitPreivewRemove(ShipUnitController shipUnitController)
    {
        if (shipUnitController == null)
        {
            return;
        }
        var shipCell = shipData.grid.GetContent(shipUnitController.coor.x, shipUnitController.coor.y);
        shipUnitController.transform.parent = transform.GetChild(1);
        shipUnitController.gameObject.SetActive(true);
        // The local position is the cell coordinate plus the grid's centre offset. With coor (2,1)
        // and an offset of (0.5,0.5), the unit lands at (2.5,1.5).
        ShipBaseVisual.SetShipCellLocalTransform(shipUnitController.gameObject, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x, shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);
        shipCell.obj = shipUnitController.gameObject;
        shipCell.shipUnitController = shipUnitController;
        shipUnitController.shipCell = shipCell;
        shipUnitControllers.Add(shipUnitController);
    }
}
