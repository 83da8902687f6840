/*
 * Draws a ship's HP and shield bars plus text that previews incoming damage, shield healing and,
 * for enemies, break count. Init binds the panel to one ship and subscribes UpdateTotal to the
 * refreshText event. UpdateTotal recomputes the predicted totals from the battle and preview
 * managers. Update calls UpdateBar every frame, which splits those totals between shield and HP
 * with DamagePreview and draws them. Each bar pairs a foreground slider with an effect slider, and
 * the gap between them is the predicted loss; when real values drop, a one-second DOTween slides
 * the effect slider down and then calls UpdateTotal again. Damage amounts are negative numbers
 * throughout.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HPBarPanel : BasePanel
{
    /// <summary>
    /// Shield value seen on the previous UpdateBar. -1 means not yet read: the first UpdateBar
    /// replaces it with the current shield, so no tween plays on the first frame.
    /// </summary>
    private int lastDataCurrentShield = -1;

    public ShipMoveCell shipMoveCell;

    public NoticeCell noticeCell;

    public ExchangeCell exchangeCell;

    private HorizontalLayoutGroup layOut;

    /// <summary>
    /// The foreground slider tracks the value left after predicted damage, and the effect slider
    /// behind it tracks the current value.
    /// </summary>
    private Slider hpSlider, hpSliderEffect;

    public Slider shieldSlider;
    private Slider shieldSliderEffect;

    private ShipData shipData;

    private TextMeshProUGUI hptext;

    public TextMeshProUGUI shieldtext;

    private TextMeshProUGUI damagetext;

    public BreakCell breakCell;


    private ShipBaseController shipController;

    /// <summary>
    /// Running bar tweens, null when none is playing. UpdateBar starts a new tween or sets slider
    /// values directly only while the handle is null.
    /// </summary>
    private Tween shield, hp;

    /// <summary>
    /// Static damage summed by DamageTotal, zero or negative. The Last copies hold the values from
    /// the previous UpdateBar and are used for change detection.
    /// </summary>
    int total, totalLast;
    /// <summary>
    /// Damage from the hovered preview as a negative number, or zero when nothing is previewed.
    /// </summary>
    int previewTotal, previewTotalLast;

    /// <summary>
    /// Break count reduction for enemy ships, negative, filled by CurrentBreakCount.
    /// </summary>
    public int totalBreakCount;
    int totalBreakCountLast;
    int previewTotalBreakCount, previewTotalBreakCountLast;

    /// <summary>
    /// Previewed shield heal, clamped so the shield cannot exceed maxShield.
    /// </summary>
    int shieldHeal, shieldHealLast;

    /// <summary>
    /// UpdateBar fills these. The plain fields hold the split of total alone, and the BarShow
    /// fields hold the split of total plus previewTotal, which drives the foreground sliders.
    /// </summary>
    public int hpDamageTotal, hpDamageTotalLast, hpDamageTotalBarShow;

    public int shieldDamageTotal, shieldDamageTotalLast, shieldDamageTotalBarShow;

    public UIAAHideController hideController;

    /// <summary>
    /// Must run before the first Update, which reads shipData and shieldSlider. It sets the
    /// visual's barPanel back-reference that the static IsDeadPreview and CurrentBreakCountPreview
    /// helpers rely on.
    /// </summary>
    public void Init(ShipBaseVisual shipVisual, ShipData shipData, ShipBaseController shipController)
    {
        shipVisual.barPanel = this;
        this.shipData = shipData;

        this.shipController = shipController;

        hpSlider = GetController<Slider>("HPBar");
        hpSliderEffect = GetController<Slider>("HPBarEffect");
        hptext = GetController<TextMeshProUGUI>("HPText");
        damagetext = GetController<TextMeshProUGUI>("DamageText");

        // Player ships put their extra cells in the right-hand layout and other ships in the left.
        // SetBreak, SetNoticeEnable and SetMoveCell all need the layOut set here.
        if (shipController.playerflag)
        {
            layOut = GetController<HorizontalLayoutGroup>("BarRightContent");
            layOut.gameObject.SetActive(true);
        }
        else
        {
            layOut = GetController<HorizontalLayoutGroup>("BarLeftContent");
            layOut.gameObject.SetActive(true);
        }



        hpSlider.maxValue = shipData.maxHP;
        hpSlider.value = shipData.currentHP;

        shieldSlider = GetController<Slider>("ShieldBar");
        shieldSliderEffect = GetController<Slider>("ShieldBarEffect");
        shieldtext = GetController<TextMeshProUGUI>("ShieldText");

        shieldSlider.maxValue = shipData.maxShield;
        shieldSlider.value = shipData.currentShield;

        // Hidden for non-Shield ship types, although Update shows the bar again whenever maxShield
        // is nonzero.
        if (shipVisual.shipController.shipData.shipType != ShipType.Shield)
        {
            shieldSlider.gameObject.SetActive(false);
        }

        hpSliderEffect.maxValue = shipData.maxHP;
        hpSliderEffect.value = shipData.currentHP;

        // Places the panel at the world position of the ship's centre cell, offset half a unit
        // right and three units down.
        transform.position = shipData.grid.GetWorldPosition(shipData.GetShipCenter().x, shipData.GetShipCenter().y) + new Vector3(0.5f, -3, 0);
        hpSliderEffect.maxValue = shipData.maxHP;
        hpSliderEffect.value = shipData.currentHP;

        SetText();

        // Paired with the removal in OnDestroy.
        EventCenter.Instance().AddEventListener(EventName.refreshText, UpdateTotal);
    }

    private void Update()
    {
        // Visibility follows shieldSlider.maxValue, which UpdateBar sets from maxShield, so a ship
        // that gains or loses its shield shows or hides the bar on the next frame.
        if (shieldSlider.maxValue == 0 && shieldSlider.gameObject.activeInHierarchy)
        {
            shieldSlider.gameObject.SetActive(false);
        }
        else if (shieldSlider.maxValue != 0)
        {
            shieldSlider.gameObject.SetActive(true);
        }
        UpdateBar();
    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.refreshText, UpdateTotal);
    }

    private void SetText()
    {
        hptext.text = $"{shipData.currentHP}/{shipData.maxHP}";
        if (shipData.maxShield != 0)
        {
            shieldtext.text = $"{shipData.currentShield}/{shipData.maxShield}";

        }
        else
        {
            shieldtext.text = RareColor.emptyString;
        }
    }

    /// <summary>
    /// Recomputes total, previewTotal, shieldHeal and break counts, and UpdateBar turns them into
    /// text and bar values on the next frame. Runs on refreshText and after each bar tween
    /// finishes.
    /// </summary>
    private void UpdateTotal()
    {
        // Everything is reset first, so an early return leaves no stale preview.
        total = 0;
        previewTotal = 0;
        totalBreakCount = 0;

        hpDamageTotal = 0;
        shieldDamageTotal = 0;
        shieldHeal = 0;
        // While the turn is being resolved no preview is shown. The texts are cleared and the Last
        // values zeroed, so UpdateBar rebuilds the text once totals return.
        if (BattleManager.Instance().turnStatus == TurnStatus.TurnCaculateEnd || BattleManager.Instance().turnStatus == TurnStatus.TurnCaculate)
        {
            damagetext.text = RareColor.emptyString;
            damagetext.text = RareColor.emptyString;
            if (breakCell != null)
                breakCell.breakcounttext.text = RareColor.emptyString;
            totalLast = 0;
            previewTotalLast = 0;
            return;
        }

        // Only ShipController instances carry the preview fields read below; for other controllers
        // every total stays zero.
        if (!(this.shipController is ShipController)) return;
        var shipController = this.shipController as ShipController;

        if (PreviewManager.Instance().isPreviewing)
        {
            total = DamageTotal(shipData);
            if (shipController.shieldHealPreview != null)
            {
                if (shipController.shieldHealPreview.Value > 0)
                {
                    // The heal is clamped to the missing shield: with shield 8 of 10 and a preview
                    // heal of 6, shieldHeal becomes 2.
                    if (shipController.shieldHealPreview.Value + shipController.shipData.currentShield > shipController.shipData.maxShield)
                    {
                        shieldHeal = shipController.shipData.maxShield - shipController.shipData.currentShield;
                    }
                    else
                    {
                        shieldHeal = shipController.shieldHealPreview.Value;
                    }
                }
            }

            if (shipController.damagePreview != null)
            {
                if (shipController.damagePreview.Value > 0)
                {
                    // Preview damage is stored as a positive value and negated here to match the
                    // sign of total.
                    previewTotal = -shipController.damagePreview.Value;
                }
            }

        }
        else
        {
            total = DamageTotal(shipData);
        }




        // Before resolution begins, the totals are kept but the damage text and the enemy break
        // text are cleared. Returning here skips the break notice update.
        if (BattleManager.Instance().turnStatus == TurnStatus.TurnCaculatePre)
        {
            damagetext.text = RareColor.emptyString;
            if (this.shipController is EnemyShipController)
            {
                breakCell.breakcounttext.text = RareColor.emptyString;
                totalBreakCountLast = 0;
                previewTotalBreakCountLast = 0;
            }
            return;
        }

        if (this.shipController is EnemyShipController)
        {

            CurrentBreakCount(shipController);

            // During a break turn only the break notice is shown. Otherwise the count is shown,
            // and the preview notice appears once the negated sum of totalBreakCount and the
            // preview value stored by the last UpdateBar reaches breakCount.
            if (breakCell.breakSystem.breakTurn)
            {
                breakCell.breakNoticeText.gameObject.SetActive(true);
                breakCell.breakNoticePreviewText.gameObject.SetActive(false);
                breakCell.breakcounttext.gameObject.SetActive(false);
            }
            else
            {

                breakCell.breakcounttext.gameObject.SetActive(true);
                breakCell.breakNoticeText.gameObject.SetActive(false);
                if (-(totalBreakCount + previewTotalBreakCountLast) >= breakCell.breakSystem.breakCount.Value)
                {
                    breakCell.breakNoticePreviewText.gameObject.SetActive(true);
                }
                else
                {
                    breakCell.breakNoticePreviewText.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Splits a negative total between shield and HP, with the shield absorbing first. For total -7
    /// and shield 3, shieldDamage is -3 and hpDamage is -4. When the shield exactly matches the
    /// damage, HP takes 0. Non-negative totals cause no damage, and total is returned unchanged.
    /// </summary>
    public static int DamagePreview(int total, int currentShield, out int hpDamage, out int shieldDamage)
    {
        if (total < 0)
        {
            if (currentShield + total > 0)
            {
                shieldDamage = total;
                hpDamage = 0;
            }
            else
            {
                shieldDamage = -currentShield;
                hpDamage = total - shieldDamage;
            }
        }
        else
        {
            shieldDamage = 0;
            hpDamage = 0;
        }

        return total;
    }
    /// <summary>
    /// Performs the same split in two stages. previewTotal is taken from the shield first and its
    /// results go into the Total outputs. Then total is taken from the remaining shield, split into
    /// hpDamage and shieldDamage, and also added to the Total outputs. With shield 5, previewTotal
    /// -3 and total -4: shieldDamageTotal becomes -3 with shield 2 left, then shieldDamage -2,
    /// hpDamage -2, shieldDamageTotal -5 and hpDamageTotal -2.
    /// </summary>
    public static int DamagePreview(int total, int previewTotal, int currentShield, out int hpDamage, out int hpDamageTotal, out int shieldDamage, out int shieldDamageTotal)
    {
        hpDamage = 0;
        hpDamageTotal = 0;
        shieldDamage = 0;
        shieldDamageTotal = 0;
        if (previewTotal < 0)
        {
            if (currentShield + previewTotal > 0)
            {
                shieldDamageTotal = previewTotal;
                // Changes only the local copy, lowering the shield left for the total stage.
                currentShield += previewTotal;
            }
            else
            {
                shieldDamageTotal = -currentShield;
                hpDamageTotal = previewTotal + currentShield;
                currentShield = 0;
            }
        }
        if (total < 0)
        {
            if (currentShield + total > 0)
            {

                shieldDamage += total;
                shieldDamageTotal += total;
                hpDamage = 0;
                hpDamageTotal = 0;
            }
            else
            {
                shieldDamage = -currentShield;            //护盾伤害

                shieldDamageTotal += -currentShield;


                hpDamage = total - shieldDamage;          //hp伤害
                hpDamageTotal += total - shieldDamage;

            }
        }

        return total;
    }
    /// <summary>
    /// Sums the player's or the enemy's static damage previews from both the normal and the extra
    /// collections, choosing the ship by whether shipData is PlayerShipData. The result is
    /// negative: previews of 3 and 2 give -5.
    /// </summary>
    public static int DamageTotal(ShipData shipData)
    {

        int total = 0;

        if (shipData is PlayerShipData)
        {
            int damageTotal = BattleManager.Instance().GetPlayerDamagedTotal();
            foreach (var item in BattleManager.Instance().playerShip.staticDamagePreviews)
            {
                total -= item.Value;
            }

            foreach (var item in BattleManager.Instance().playerShip.staticDamagePreviewsExtra)
            {
                total -= item.Value;
            }
        }
        else
        {

            int damageTotal = BattleManager.Instance().GetEnemyDamagedTotal();
            foreach (var item in BattleManager.Instance().enemyShip.staticDamagePreviews)
            {
                total -= item.Value;
            }

            foreach (var item in BattleManager.Instance().enemyShip.staticDamagePreviewsExtra)
            {
                total -= item.Value;
            }
        }

        return total;
    }
    /// <summary>
    /// Relies on the barPanel reference set in Init.
    /// </summary>
    public static bool IsDeadPreview(ShipController shipController)
    {
        return shipController.shipVisual.barPanel.IsDeadPreview();
    }

    /// <summary>
    /// Applies total plus previewTotal to shield plus heal in a single stage; the ship counts as
    /// dead when the resulting HP is zero or less. With HP 4, shield 2 and combined damage -6,
    /// hpDamageTotal is -4 and the result is true. Overwrites hpDamageTotal and shieldDamageTotal,
    /// which UpdateBar refills on the next frame.
    /// </summary>
    public bool IsDeadPreview()
    {

        hpDamageTotal = 0;
        shieldDamageTotal = 0;

        DamagePreview(total + previewTotal, shipData.currentShield + shieldHeal, out hpDamageTotal, out shieldDamageTotal);

        if (hpDamageTotal + shipData.currentHP > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Fills the break counts for enemy ships only; other controllers return without touching them.
    /// </summary>
    public void CurrentBreakCount(ShipController shipController)
    {

        if (!(shipController is EnemyShipController)) return;

        totalBreakCount = 0;
        previewTotalBreakCount = 0;
        if (PreviewManager.Instance().isPreviewing)
        {
            totalBreakCount = BattleManager.Instance().GetEnemyBreakCountTotal();

            if (shipController.breakDamagePreview != null)
            {
                if (shipController.breakDamagePreview.Value > 0)
                {
                    previewTotalBreakCount = -shipController.breakDamagePreview.Value;
                }
            }
        }
        else
        {
            totalBreakCount = BattleManager.Instance().GetEnemyBreakCountTotal();
        }



        // During a break turn the manager total and the preview are dropped, but the static break
        // previews below are still subtracted.
        if (BattleManager.Instance().enemyShip.breakSystem.breakTurn)
        {
            totalBreakCount = 0;
            previewTotalBreakCount = 0;
        }


        foreach (var item in BattleManager.Instance().enemyShip.staticBreakCountPreviews)
        {
            totalBreakCount -= item.Value;

        }
    }

    /// <summary>
    /// Returns 0 for non-enemy ships; otherwise returns the values last stored by CurrentBreakCount
    /// on that ship's panel.
    /// </summary>
    public static int CurrentBreakCountPreview(ShipController shipController)
    {
        if (!(shipController is EnemyShipController))
        {
            return 0;
        }
        var barPanel = (shipController as EnemyShipController).shipVisual.barPanel;
        return barPanel.totalBreakCount + barPanel.previewTotalBreakCount;
    }

    /// <summary>
    /// Runs every frame. Refreshes slider ranges, splits the totals with DamagePreview and rebuilds
    /// texts only when their inputs changed. Then it either starts a tween for a real value change
    /// or sets both sliders to show the predicted loss.
    /// </summary>
    void UpdateBar()
    {
        shieldSlider.maxValue = shipData.maxShield;
        shieldSliderEffect.maxValue = shipData.maxShield;

        hpSlider.maxValue = shipData.maxHP;
        hpSliderEffect.maxValue = shipData.maxHP;

        if (lastDataCurrentShield == -1)
            lastDataCurrentShield = shipData.currentShield;

        hpDamageTotal = 0;
        hpDamageTotalBarShow = 0;
        shieldDamageTotal = 0;
        shieldDamageTotalBarShow = 0;

        DamagePreview(total, previewTotal, shipData.currentShield + shieldHeal, out hpDamageTotal, out hpDamageTotalBarShow, out shieldDamageTotal, out shieldDamageTotalBarShow);


        // Lists shield heal, preview damage, shield damage and HP damage in that order, and adds a
        // plus sign to positive values.
        if (hpDamageTotal != hpDamageTotalLast || shieldDamageTotal != shieldDamageTotalLast || previewTotal != previewTotalLast || shieldHeal != shieldHealLast)
        {
            if (shieldHeal > 0)
            {
                damagetext.text = RareColor.GetColorForm(RareColor.previewShieldHealColor, RareColor.addString + shieldHeal.ToString());
            }
            else
            {
                damagetext.text = RareColor.emptyString;
            }
            if (previewTotal < 0)
            {
                damagetext.text += RareColor.GetColorForm(RareColor.previewHPDamgedCountColor, previewTotal.ToString());
            }
            else if (previewTotal > 0)
            {
                damagetext.text += RareColor.GetColorForm(RareColor.previewHPDamgedCountColor, RareColor.addString + previewTotal.ToString());
            }



            if (shieldDamageTotal < 0)
            {
                damagetext.text = damagetext.text + RareColor.GetColorForm(RareColor.shieldDamageColor, shieldDamageTotal.ToString());
            }
            else if (shieldDamageTotal > 0)
            {
                damagetext.text = damagetext.text + RareColor.GetColorForm(RareColor.shieldDamageColor, RareColor.addString + shieldDamageTotal.ToString());
            }



            if (hpDamageTotal < 0)
            {
                damagetext.text = damagetext.text + hpDamageTotal.ToString();
            }
            else if (hpDamageTotal > 0)
            {
                damagetext.text = damagetext.text + RareColor.addString + hpDamageTotal.ToString();
            }


        }

        // Rebuilt only when a break count changed, with the preview value first and then the
        // current total.
        if (totalBreakCountLast != totalBreakCount || previewTotalBreakCountLast != previewTotalBreakCount)
        {
            if (previewTotalBreakCount < 0)
            {
                breakCell.breakcounttext.text = RareColor.GetColorForm(RareColor.previewBreakCountColor, previewTotalBreakCount.ToString());
            }
            else
            {
                breakCell.breakcounttext.text = RareColor.emptyString;
            }
            if (totalBreakCount < 0)
            {
                breakCell.breakcounttext.text = breakCell.breakcounttext.text + totalBreakCount.ToString();

            }
        }





        // Stored after the text blocks, so the next call compares against this frame.
        totalBreakCountLast = totalBreakCount;
        previewTotalBreakCountLast = previewTotalBreakCount;

        totalLast = total;
        previewTotalLast = previewTotal;
        shieldHealLast = shieldHeal;

        hpDamageTotalLast = hpDamageTotal;
        shieldDamageTotalLast = shieldDamageTotal;

        SetText();



        // A real shield change starts a one-second tween: the foreground jumps to the new value
        // while the effect slider moves from the old value to it. From 10 to 6, value starts at 4
        // and falls to 0, so the effect slider goes from 10 to 6. A rise works the same way with a
        // negative start.
        if (shipData.currentShield != lastDataCurrentShield && shield == null)
        {
            float value = lastDataCurrentShield - shipData.currentShield;
            float pre = shipData.currentShield;
            shieldSlider.value = shipData.currentShield;

            shield = DOTween.To(() => value, end => value = end, 0, 1).OnUpdate(() =>
            {
                shieldSliderEffect.value = pre + value;
            }).OnComplete(() =>
            {
                // Recomputes totals once the shown value has settled, then resets the foreground
                // to include any previewed heal.
                UpdateTotal();

                shield = null;
                shieldSlider.value = shipData.currentShield + shieldHeal;
                lastDataCurrentShield = shipData.currentShield;
            });
        }
        else if (shield == null)
        {
            // With no tween running, the effect slider marks current shield plus heal and the
            // foreground marks what remains after the combined predicted damage.
            lastDataCurrentShield = shipData.currentShield;
            shieldSliderEffect.value = shipData.currentShield + shieldHeal;
            shieldSlider.value = shipData.currentShield + shieldDamageTotalBarShow;

        }

        // HP animates only on a drop below the effect slider; an increase falls to the else branch
        // and snaps to the new value.
        if (shipData.currentHP < hpSliderEffect.value && hp == null)
        {
            float value = hpSliderEffect.value - shipData.currentHP;
            float pre = shipData.currentHP;
            hpSlider.value = shipData.currentHP;

            hp = DOTween.To(() => value, end => value = end, 0, 1).OnUpdate(() =>
            {
                hpSliderEffect.value = pre + value;
            }).OnComplete(() =>
            {
                UpdateTotal();

                hp = null;

                hpSlider.value = shipData.currentHP;
            });

        }
        else if (hp == null)
        {
            hpSliderEffect.value = shipData.currentHP;
            hpSlider.value = shipData.currentHP + hpDamageTotalBarShow;
        }
    }


    public void SetBreak(BreakSystem breakSystem)
    {
        // Loads a BreakCell prefab into the layout chosen in Init, so Init must run first.
        breakCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.breakCell).GetComponent<BreakCell>();
        breakCell.transform.SetParent(layOut.transform, false);
        breakCell.transform.localScale = Vector3.one;

        breakCell.Init(breakSystem);
    }

    public void SetNoticeEnable()
    {
        // Creates the notice cell on first use and reactivates it on later calls; either way the
        // enemyNotice event is raised.
        if (noticeCell == null)
        {
            noticeCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.noticeCell).GetComponent<NoticeCell>();
            noticeCell.transform.SetParent(layOut.transform, false);
            noticeCell.transform.localScale = Vector3.one;

            noticeCell.Init();
        }
        else
        {
            noticeCell.gameObject.SetActive(true);
            noticeCell.Enable();
        }

        EventCenter.Instance().EventTrigger(EventName.enemyNotice);



    }

    public void SetMoveCell(ShipController shipContoller)
    {

        // Player ships get the ShipMoveCell prefab and other ships get the enemy variant.
        if (shipContoller.playerflag)
        {
            shipMoveCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.moveCell).GetComponent<ShipMoveCell>();
        }
        else
        {
            shipMoveCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.moveCellEnemy).GetComponent<ShipMoveCellEnemy>();
        }

        shipMoveCell.transform.SetParent(layOut.transform, false);
        shipMoveCell.transform.localScale = Vector3.one;

        shipMoveCell.Init(shipContoller);
    }

    public void SetExchangeCell(ShipController shipContoller)
    {

        exchangeCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.exchangeCellBase).GetComponent<ExchangeCell>();
        // Unlike the other cells, this one is parented next to the HP slider rather than into the
        // layout.
        exchangeCell.transform.SetParent(hpSlider.transform.parent, false);
        exchangeCell.transform.localScale = Vector3.one;

        exchangeCell.Init(shipData, shipContoller);
    }

    public void Fade()
    {
        hideController.Hide();
    }
}
