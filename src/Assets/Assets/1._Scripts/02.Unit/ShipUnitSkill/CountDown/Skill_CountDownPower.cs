/*
 * Works with the unit's countdown buff. When the countdown fires, the unit gets args[0] extra
 * power. Each player turn, a row of numbered mod parts is relit to show the remaining steps. Parts
 * named 1 up to the buff's limit are gathered and hidden at init, and a text part shows args[0].
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Skill_CountDownPower : ShipUnitSkill, ICountDown, IPlayerTurn
{
    private Buff_CountDown buff_CountDown;

    private List<GameObject> list = new List<GameObject>();

    TextMeshPro text;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        // The countdown buff must already be on the unit, since its limit is read right away.
        buff_CountDown = GetBuff<Buff_CountDown>();

        // Part names run from 1 to countLimit, so list index i holds the part named i + 1.
        for (int i = 1; i <= buff_CountDown.countLimit.Value; i++)
        {
            GameObject obj = FindModPartByName(i.ToString());

            if (obj == null)
            {
                return;
            }

            list.Add(obj);
        }

        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetActive(false);
        }
              
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        
        if (text != null)
        {
            text.text = this.args[0].ToString();
        }
    }

    public void OnCountDown()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    public void OnPlayerTurn()
    {
        SwitchCount();
    }

    private void SwitchCount()
    {
        // Remaining steps equal the limit minus the count. With limit 3 and count 1, two parts
        // light.
        int currentCount = buff_CountDown.countLimit.Value - buff_CountDown.count.Value;

        if (currentCount == 0)
        {
            // A result of 0 is shown as a full row, so limit 3 with count 3 lights all three
            // parts.
            currentCount = buff_CountDown.countLimit.Value;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (i < currentCount)
            {
                list[i].SetActive(true);
            }
            else
            {
                list[i].SetActive(false);
            }
        }
    }
}
