/*
 * Mirrors EnergyData's clamped power and colour for previews. It raises the Preview variants of
 * the events with itself as the payload, and it only accepts an assignment when the matching show
 * flag is set. Refresh loads the flags, the linked EnergyData and the raw fields in one step
 * without events, then clamps power. A colour passed to Refresh is stored unclamped.
 */
using UnityEngine;

public class EnergyDataPreview
{
    private int _power;
    private PowerColor _powerColor;

    public bool showPower;
    public bool showPowerColor;

    public int power
    {
        get
        {
            return _power;
        }

        set
        {
            // With showPower false, every assignment is dropped silently, so set the flag through
            // Refresh before writing power.
            if (!showPower)
            {
                return;
            }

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

                if (value > _power)
                {
                    _power = value;
                    Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerPointUpPreview, this);
                }
                else if (value < _power)
                {
                    _power = value;
                    Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerPointDownPreview, this);
                }
            }
        }
    }

    public PowerColor powerColor
    {
        get
        {
            return _powerColor;
        }

        set
        {
            // Colour has the same gate: nothing is stored or announced unless showPowerColor is
            // true.
            if (!showPowerColor)
            {
                return;
            }

            if (_powerColor != value)
            {
                if ((int)value < 1)
                {
                    value = PowerColor.White;
                }
                if ((int)value > (int)PowerColor.Purple)
                {
                    value = PowerColor.Purple;
                }

                if ((int)value > (int)_powerColor)
                {
                    _powerColor = value;
                    Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerColorUpPreview, this);
                }
                else if ((int)value < (int)_powerColor)
                {
                    _powerColor = value;
                    Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.powerColorDownPreview, this);
                }
            }
        }
    }

    public EnergyData energyData;

    /// <summary>
    /// Leaves both flags off, so the setters ignore writes until Refresh is called. _power stays 0
    /// here because Limit is not run.
    /// </summary>
    public EnergyDataPreview()
    {
        this.showPower = false;
        this.showPowerColor = false;
        this.energyData = null;
    }

    public EnergyDataPreview(bool showPower, bool showPowerColor, EnergyData energyData, int power, PowerColor powerColor)
    {
        Refresh(showPower, showPowerColor, energyData, power, powerColor);
    }

    /// <summary>
    /// Writing the backing fields skips the show gates, so a refresh never triggers the Up or Down
    /// preview handlers.
    /// </summary>
    public void Refresh(bool showPower, bool showPowerColor, EnergyData energyData, int power, PowerColor powerColor)
    {
        this.showPower = showPower;
        this.showPowerColor = showPowerColor;

        this.energyData = energyData;
        this._power = power;
        this._powerColor = powerColor;

        Limit();
	}

    /// <summary>
    /// Clamps power only into 1..Define.powerLimit, for example 0 becomes 1.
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
}
