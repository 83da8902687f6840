/*
 * Shows a ship in battle and plays its feedback effects. InitController binds a ShipData, prepares
 * it for battle, builds its grid and places it at this object's position plus the data's origin
 * offset, then finds the Body child. It must run before the other methods, which read shipData,
 * its grid or body. Each protected effect method takes a ShipData and a change amount, returns at
 * once unless that ShipData is this ship's own, and then plays VFX, sound, floating text or a
 * panel near the ship or at a banner slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using DG.Tweening;
using VInspector;
using Utils;
using Lean.Localization;

public class ShipBaseController : MonoBehaviour
{
    public ShipData shipData;
    public Canvas shipCanvas;
    public Transform body;
    public bool playerflag = true; // 玩家标志
    public List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();
    public bool isDead = false;
    protected bool dying = false;

    /// <summary>
    /// The grid is read right after InitGrid, so that call has to come before SetGridWorldPosition;
    /// body is looked up last and stays null if no direct child is named Body.
    /// </summary>
    public virtual void InitController(ShipData shipData)
    {
        this.shipData = shipData;
        shipCanvas = GetComponentInChildren<Canvas>();
        shipData.InitOnBattle();
        shipData.InitGrid(1);
        shipData.grid.SetGridWorldPosition(transform.position + shipData.GetOrigionOffset());
        body = transform.Find("Body");
    }

    public virtual void SetShipVisual()
    {

    }

    /// <summary>
    /// Hides the shared ship tips panel when this ship is destroyed, so it does not stay on screen
    /// for a ship that no longer exists.
    /// </summary>
    protected virtual void OnDestroy()
    {
        UIManager.Instance().HidePanel(FilePath.shipTipsPanel);
    }

    // 返回已生成的单元格对象集合
    public List<GameObject> GetShipCellObj()
    {
        // Cells whose obj is null are skipped, so the list can be shorter than the grid and is
        // empty when no cell object has been spawned.
        List<GameObject> result = new List<GameObject>();
        this.shipData.grid.TraversalGridContent(delegate (ShipCell shipCell)
        {
            if (shipCell.obj != null)
            {
                result.Add(shipCell.obj);
            }
        });
        return result;
    }

    /// <summary>
    /// The guard compares references, so only events for this controller's own ShipData play here;
    /// an offset of 5 shows the translated HP label followed by "+5".
    /// </summary>
    protected void HealEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        Vector3 effectPosition = GetCenterByRandomRange(transform.position, 0.5f);
        UIManager.Instance().VFXUIEffect("UI_AddHP", effectPosition, 2);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Repair/Repair", false, null, true);
        UIManager.Instance().CreateFlow(LeanLocalization.GetTranslationText("Property/HP") + "+" + offset.ToString(), FilePath.healFlow, effectPosition, Vector3.up, 2.25f, 1.5f, 0.75f);
    }

    protected void DamageEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        
        // Shakes Body for 0.3 seconds at strength 0.2 with 20 vibrations and fade-out, then resets
        // its local position to zero so that overlapping hits do not leave it displaced.
        body.DOShakePosition(0.3f, 0.2f, 20, 90, false, true, ShakeRandomnessMode.Full).OnComplete(() =>
        {
            body.transform.localPosition = Vector3.zero;
        });

        Vector3 effectPosition = GetCenterByRandomRange(transform.position, 0.5f);
        UIManager.Instance().VFXUIEffect("UI_Explosion", effectPosition, 3, "Laser_Explosion");
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Damage/Damage");
        // The amount is negated for display, so an offset of 7 is shown as "-7".
        UIManager.Instance().CreateFlow((-offset).ToString(), FilePath.damageFlow, effectPosition, Vector3.up, 2.25f, 1.5f, 0.75f);

        // Opens the hit panel on the System layer and tints it with the hit color through the init
        // callback.
        UIManager.Instance().ShowPanel<HitPanel>(FilePath.hitPanel, UI_Layer.System, delegate (HitPanel panel)
        {
            panel.Init(RareColor.hitColor);
        });
    }

    protected void ShieldAddEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        Vector3 effectPosition = GetCenterByRandomRange(transform.position, 0.5f);
        UIManager.Instance().VFXUIEffect("UI_AddShield", effectPosition, 2);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Repair/Repair", false, null, true);
        UIManager.Instance().CreateFlow(LeanLocalization.GetTranslationText("Property/Shield") + "+" + offset.ToString(), FilePath.shieldFlow, effectPosition, Vector3.up, 2.25f, 1.5f, 0.75f);
    }

    protected void ShieldSubEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        // Shield loss is shown at the banner's shield slot rather than on the ship, with z
        // flattened to 0; unlike the gain effect it plays no sound or text.
        BannerPanelShieldSlot shieldSlot = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).shieldSlot;
        if (shieldSlot != null)
        {
            Vector3 effectPosition = shieldSlot.transform.position;
            effectPosition = new Vector3(effectPosition.x, effectPosition.y, 0);
            UIManager.Instance().VFXUIEffect("UI_LoseShield", effectPosition, 3);
        }
    }

    protected void ExchangeAddEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        Vector3 effectPosition = GetCenterByRandomRange(transform.position, 0.5f);
        UIManager.Instance().VFXUIEffect("UI_AddExchange", effectPosition, 2);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Repair/Repair", false, null, true);
        UIManager.Instance().CreateFlow(LeanLocalization.GetTranslationText("Property/Exchange") + "+" + offset.ToString(), FilePath.exchangeFlow, effectPosition, Vector3.up, 2.25f, 1.5f, 0.75f);
    }

    protected void ExchangeSubEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        BannerPanelExchangeSlot exchangeSlot = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).exchangeSlot;
        if (exchangeSlot != null)
        {
            Vector3 effectPosition = exchangeSlot.transform.position;
            effectPosition = new Vector3(effectPosition.x, effectPosition.y, 0);
            UIManager.Instance().VFXUIEffect("UI_LoseExchange", effectPosition, 3);
        }
    }

    protected void MoveChangeEffect(ShipData shipData, int offset)
    {
        if (shipData != this.shipData)
        {
            return;
        }
        // A negative offset plays the loss effect at the banner's move image; zero or more plays
        // the gain effect on the ship, so a zero change shows "+0".
        if (offset < 0)
        {
            Vector3 effectPosition = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).moveImage.transform.position;
            effectPosition = new Vector3(effectPosition.x, effectPosition.y, 0);
            UIManager.Instance().VFXUIEffect("UI_LoseMove", effectPosition, 3);
        }
        else if (offset >= 0)
        {
            Vector3 effectPosition = GetCenterByRandomRange(transform.position, 0.5f);
            UIManager.Instance().VFXUIEffect("UI_AddMove", effectPosition, 2);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Fuel/Fuel_Get", false, null, true);
            UIManager.Instance().CreateFlow(LeanLocalization.GetTranslationText("Property/Move") + "+" + offset.ToString(), FilePath.moveFlow, effectPosition, Vector3.up, 2.25f, 1.5f, 0.75f);
        }
    }

    /// <summary>
    /// Shifts the position by half a cell, then adds an independent random x and y offset between
    /// -range and range, leaving z unchanged. With the default 0.5, each axis moves by at most half
    /// a unit, so repeated popups do not stack exactly.
    /// </summary>
    protected Vector3 GetCenterByRandomRange(Vector3 shipControllerPos, float range = 0.5f)
    {
        Vector3 targetOrigin = shipControllerPos + Define.halfCell;
        float x = UtilsClass.SystemRandom(-range, range);
        float y = UtilsClass.SystemRandom(-range, range);
        return targetOrigin + new Vector3(x, y, 0);
    }
}
