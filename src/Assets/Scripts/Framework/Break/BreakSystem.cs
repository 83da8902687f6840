/*
 * Tracks an enemy ship's break gauge, which counts down from the ship data's limit as
 * non-player-targeted damage arrives and, on reaching zero, starts a break turn. A break sets the
 * AI sequence's breakTurn flag, fires breakTrigger and starts a looping sound. BreakRecover or
 * SetBreakTo later refill the gauge and stop that sound. A parallel preview counter is resynced
 * from the real one when previews start or end, and BreakCountPreview lowers only that copy.
 * Instances come from AddBreakSystem, which registers the preview listeners, so RemoveListener
 * must be called when the ship is discarded.
 */
using UnityEngine;

public class BreakSystem
{
    /// <summary>
    /// Full gauge size copied from the enemy data; BreakRecover refills the gauge to this value.
    /// </summary>
    public int breakLimit;

    /// <summary>
    /// Remaining break points; the break fires on the hit that brings this to zero.
    /// </summary>
    public DynamicValue<int> breakCount = new DynamicValue<int>();

    /// <summary>
    /// Preview-only copy of breakCount, decremented by BreakCountPreview without touching the real
    /// gauge.
    /// </summary>
    public DynamicValue<int> breakCountPreview = new DynamicValue<int>();

    protected EnemyShipData enemyShipData;

    public EnemyShipController enemyShipController;

    /// <summary>
    /// True while the ship is broken; while set, both BreakCount and BreakCountPreview ignore
    /// input.
    /// </summary>
    public bool breakTurn;

    /// <summary>
    /// Looping sound loaded on the first break and reused for later breaks.
    /// </summary>
    AudioSource breakDuringSound;

    /// <summary>
    /// Reached only through AddBreakSystem; the gauge starts full and not broken.
    /// </summary>
    private void Init(EnemyShipData enemyShipData,EnemyShipController enemyShipController)
    {
        this.breakLimit = enemyShipData.breakLimit;
        this.breakCount.Value = this.breakLimit;
        this.enemyShipData = enemyShipData;
        this.enemyShipController = enemyShipController;
        this.breakTurn = false;

        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
        EventCenter.Instance().AddEventListener(EventName.previewEnd, PreviewEnd);
    }

    public void RemoveListener()
    {
        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
        EventCenter.Instance().RemoveEventListener(EventName.previewEnd, PreviewEnd);

        if (this.breakDuringSound != null)
        {
            AudioManager.Instance().ClearSound(this.breakDuringSound);
        }
    }

    private void PreviewStart(ShipUnitController target)
    {
        // Preview subtractions start from the real gauge, so a preview reflects only the action
        // being previewed.
        this.breakCountPreview.Value = this.breakCount.Value;
    }

    private void PreviewEnd()
    {
        this.breakCountPreview.Value = this.breakCount.Value;
    }

    /// <summary>
    /// Damage aimed at a player ship is ignored, while a null target still counts.
    /// </summary>
    public void BreakCount(DamageMaker damageMaker)
    {
        if (damageMaker.target != null)
        if (damageMaker.target.playerflag)//打玩家
        {
            return;
        }

        BreakCount(damageMaker.breakCount);
    }

    public void BreakCount(DamageMaker damageMaker,Vector2Int y)
    {
        if (damageMaker.target != null)
            if (damageMaker.target.playerflag)//打玩家
            {
                return;
            }

        BreakCount(damageMaker.breakCount);
    }

    /// <summary>
    /// Subtracting the whole remaining count drives the gauge to exactly zero, forcing a break
    /// unless already broken.
    /// </summary>
    public void Break()
    {
        BreakCount(this.breakCount.Value);

    }

    //技能计算破防数
    public void BreakCount(int num)
    {
        // An empty gauge or an active break turn turns the call into a no-op, so no events or
        // sounds fire.
        if (this.breakCount.Value != 0)//已经破过了就不会在生效了
        if (!this.breakTurn)//破防回合的时候不会计算
        {
            // Clamped at zero: with 3 remaining, num 2 leaves 1 and num 5 leaves 0.
            if (this.breakCount.Value - num>0)
            {
                this.breakCount.Value = this.breakCount.Value - num;
            }
            else
            {
                this.breakCount.Value = 0;
            }
            if (this.breakCount.Value == 0)
            {
                // BreakRecover refuses to refill until the AI sequence has brought this back to 0.
                this.enemyShipController.AISequence.breakTurn = 1;
                breakTurn = true;
                EventCenter.Instance().EventTrigger(EventName.breakTrigger);

                //break/DuringBreak循环音效
                if (this.breakDuringSound == null)
                {
                    this.breakDuringSound = AudioManager.Instance().LoadSound(FilePath.sound + "Break/DuringBreak", true);
                }
                this.breakDuringSound.Play();
            }
            // Fires on every accepted hit, even without a break, and carries the requested num
            // rather than the clamped amount.
            EventCenter.Instance().EventTrigger<ShipController, int>(EventName.breakHurt, this.enemyShipController, num);
            AudioManager.Instance().PlaySound(FilePath.sound + "Break/BreakShield", false, null, true);
        }
    }

    //计算破防数。
    public void BreakCountPreview(int num)
    {
        // Mirrors BreakCount on the preview value with no sound or AI change, yet it is still
        // gated by the real breakTurn.
        if (this.breakCountPreview.Value != 0)
            if (!this.breakTurn)
            {
                if (this.breakCountPreview.Value - num > 0)
                {
                    this.breakCountPreview.Value = this.breakCountPreview.Value - num;
                }
                else
                {
                    this.breakCountPreview.Value = 0;
                }
                if (this.breakCountPreview.Value == 0)//触发了
                {
                    EventCenter.Instance().EventTrigger(EventName.breakTriggerPreview);
                }

                EventCenter.Instance().EventTrigger<ShipController, int>(EventName.breakHurtPreview,this.enemyShipController, num);
            }
    }

    /// <summary>
    /// Only raises the gauge: with 0 left, num 2 sets 2 and ends the break turn; a num at or below
    /// the current value changes nothing.
    /// </summary>
    public void SetBreakTo(int num)
    {
        if (num > this.breakCount.Value)
        {
            this.breakCount.Value = num;
            this.breakTurn = false;
            if (this.breakDuringSound != null)
            {
                this.breakDuringSound.Stop();
            }

            EventCenter.Instance().EventTrigger(EventName.breakRecover);
        }
    }

    public void BreakRecover()
    {
        // Refills only when the gauge is empty, the AI's break turn has run down to 0, and the
        // ship is alive.
        if (this.breakCount.Value == 0 && this.enemyShipController.AISequence.breakTurn == 0 && this.enemyShipController.isDead == false)
        {
            this.breakTurn = false;
            this.breakCount.Value = this.breakLimit;
            EventCenter.Instance().EventTrigger(EventName.breakRecover);

            if (this.breakDuringSound != null)
            {
                this.breakDuringSound.Stop();
            }
        }
    }

    public static BreakSystem AddBreakSystem(EnemyShipData enemyShipData, EnemyShipController enemyShipController)
    {
        BreakSystem breakSystem = new BreakSystem();
        breakSystem.Init(enemyShipData, enemyShipController);
        return breakSystem;
    }
}
