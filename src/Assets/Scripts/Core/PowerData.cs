/*
 * Holds one power value plus its extra, added and total-extra amounts, a colour tier and links to
 * a ship unit, slot and energy source. Each of power, powerExtra and powerAdded can be overridden
 * by a delegate that computes the value from this object on every read. powerAdded also caches the
 * computed result and raises the powerAddedChange event on EventCenter when it changes. Power and
 * colour are kept within fixed ranges, and Clone gives a shallow copy.
 */
using System;
using Utils;
public class PowerData : ICloneable
{
    public int _power;
    /// <summary>
    /// A non-null powerFunc replaces the stored value on every read. The setter does nothing when
    /// the value is unchanged; otherwise it clamps to 1..Define.powerLimit, so setting 0 stores 1.
    /// </summary>
    public int power { get {
            if (powerFunc != null)
            {
                return powerFunc.Invoke(this);
            }
            return _power; 
        } set {
            if (_power != value)
            {
                if (value < 1)
                {
                    value = 1;
                }
                if (value > Define.powerLimit)
                {
                    value = Define.powerLimit;
                }
                _power = value;
            }
        } }
    /// <summary>
    /// _power is public and bypasses the setter's clamp, so this applies the same
    /// 1..Define.powerLimit bounds directly to the field.
    /// </summary>
    public void Limit()
    {
        if (_power < 1)
        {
            _power = 1;
        }
        if (_power > Define.powerLimit)
        {
            _power = Define.powerLimit;
        }
    }
    private int _powerExtra;
    public int powerExtra
    {
        get
        {
            if (powerExtraFunc != null)
            {
                return powerExtraFunc.Invoke(this);
            }
            return _powerExtra;
        }
        set
        {
            if (_powerExtra != value)
            {
                _powerExtra = value;
            }
        }
    }
    private int _powerAdded;
    public int powerAdded { 
        get {
            //重新获取
            if (powerAddedFunc != null)
            {
                // The computed value is written back to _powerAdded, so later reads still return
                // it if powerAddedFunc is removed, and listeners are notified only on an actual
                // change.
                var powerAdd = powerAddedFunc.Invoke(this);
                if (powerAdd != _powerAdded)
                {
                    _powerAdded = powerAdd;
                    Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerAddedChange, this);
                }
            }
            return _powerAdded;
        }
        set {
            if (_powerAdded !=value)
            {
                _powerAdded = value;
                // A directly set value raises the change event only when a ship unit controller is
                // attached, unlike the recompute path in the getter.
                if (shipUnitController != null)
                {
                    Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerAddedChange, this);
                }
            }
        }
    }
    private int _powerTotalExtra;
    public int powerTotalExtra { get => _powerTotalExtra; set {
            if (_powerTotalExtra != value)
            {
                _powerTotalExtra = value;
            }
        } }
    private PowerColor _powerColor;
    public PowerColor powerColor
    {
        get { return _powerColor; }
        set { 
        if (_powerColor != value)
        {
            // Values outside White..Purple are clamped to the nearer end, using the enum's
            // declared order.
            if (value < PowerColor.White)
            {
                    value = PowerColor.White;
            }
            if (value > PowerColor.Purple)
            {
                    value = PowerColor.Purple;
                    
            }
            _powerColor = value;

        }
        }
    }

    public ShipUnitController shipUnitController;
    public ShipUnitSlot slot;
    public EnergyData from;
    public PowerDataType powerDataType;
    public PowerData(int power=1, PowerColor powerColor=PowerColor.None)
    {
        this.power = power;
        this.powerColor = powerColor;
    }
    /// <summary>
    /// Sends val to the one property selected by powerDataType, so it passes through that
    /// property's setter.
    /// </summary>
    public PowerData(PowerDataType powerDataType, int val=0)
    {
        this.powerDataType = powerDataType;
        switch (powerDataType)
        {
            case PowerDataType.Power:
                power = val;
                break;
            case PowerDataType.PowerExtra:
                powerExtra = val;
                break;
            case PowerDataType.PowerAdded:
                powerAdded = val;
                break;
            default:
                power = val;
                break;
        }
        // Values created during either turn-calculation phase are flagged endTurn.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate ||
            Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculatePre)
        {
            endTurn = true;
        }
    }
    public static string GetPowerColorDes(PowerColor powerColor)
    {
        switch (powerColor)
        {
            case PowerColor.White:
                return Lean.Localization.LeanLocalization.GetTranslationText("PowerColor/White");
            case PowerColor.Blue:
                return Lean.Localization.LeanLocalization.GetTranslationText("PowerColor/Blue");
            case PowerColor.Purple:
                return Lean.Localization.LeanLocalization.GetTranslationText("PowerColor/Purple");
            default:
                // Colours other than White, Blue and Purple have no description.
                return null;
        }
    }
    /// <summary>
    /// Raises the colour one tier, White to Blue or Blue to Purple. It returns false and changes
    /// nothing for any other colour.
    /// </summary>
    public bool ColorUp()
    {
        if (powerColor == PowerColor.White)
        {
            powerColor = PowerColor.Blue;
            return true;
        }
        else if (powerColor == PowerColor.Blue)
        {
            powerColor = PowerColor.Purple;
            return true;
        }
        else
        {
            return false;
        }
    }
    public Func<PowerData, int> powerFunc;
    public bool isClearBySlot = true;
    public bool endTurn;
    public object Clone()
    {
        // The copy is shallow, so the delegates, shipUnitController, slot and from reference the
        // same objects as the source.
        return this.MemberwiseClone();
    }
    public Func<PowerData, int> powerAddedFunc;
    public Func<PowerData, int> powerExtraFunc;
}
