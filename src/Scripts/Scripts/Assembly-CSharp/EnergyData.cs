/*
 * Holds a unit's power value and power colour, clamps each one when it is assigned, and announces
 * every real change through the EventCenter with powerController as the payload. Power stays
 * between 1 and Define.powerLimit. Colours below 1 become White, and colours above Purple become
 * Purple. The constructor and Limit write the backing field directly, so neither of them raises
 * events. ColorUp goes through the colour setter, so it does raise them.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnergyData
{
    protected int _power;
    protected PowerColor _powerColor;

    public PowerController powerController;
    public EnergyDataLoadInfo energyDataLoadInfo;

	public int power 
	{ 
		get 
		{ 
			return _power; 
		}

		set 
		{ 
			// The equality test runs on the raw value, so the clamped result is compared again
			// below. With _power already at powerLimit, assigning powerLimit + 5 clamps to
			// powerLimit and fires nothing.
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
                    Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerPointUp, powerController);
                }
                else if (value < _power)
                {
                    _power = value;
                    Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerPointDown, powerController);
                }
			}
		} 
	}

	/// <summary>
	/// Clamps the stored power into 1..Define.powerLimit without raising events and leaves the
	/// colour untouched.
	/// </summary>
	public void Limit()
    {
        if(_power < 1)
        {
            _power = 1;
        }

        if(_power > Define.powerLimit)
        {
            _power = Define.powerLimit;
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
            if (_powerColor != value)
            {
                if((int)value < 1)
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
                    Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerColorUp, powerController);
                }
                else if((int)value < (int)_powerColor)
                {
                    _powerColor = value;
                    Singleton<EventCenter>.Instance().EventTrigger<PowerController>(EventName.powerColorDown, powerController);
                }
            }
        }
    }

    public int round = 1;

    /// <summary>
    /// Stores the arguments as given, with no clamping or events, and records the current round
    /// from the BattleManager.
    /// </summary>
    public EnergyData(int power = 1, PowerColor powerColor = PowerColor.None)
    {
        this._power = power;
        this._powerColor = powerColor;
        this.round = Singleton<BattleManager>.Instance().round;
    }

    /// <summary>
    /// Steps White to Blue or Blue to Purple, firing powerColorUp, and returns true. Any other
    /// colour is left as it is and returns false.
    /// </summary>
    public bool ColorUp()
	{
        if(powerColor == PowerColor.White)
		{
            powerColor = PowerColor.Blue;
            return true;
        }

        if (powerColor == PowerColor.Blue)
        {
            powerColor = PowerColor.Purple;
            return true;
        }

        return false;
    }
}
