/*
 * Overrides the load-full test. The unit counts as full when slot 0 holds power and every other
 * filled slot holds the same value, with empty slots ignored. When full, it gains args[0] extra
 * power. The preview check also accepts preview powers, taking slot 0's real power before its
 * preview one.
 */
using UnityEngine;

public class Skill_DoublePowerUpEnemy : ShipUnitSkill, ILoadFull
{
    public void OnLoadFull()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    public override bool LoadFullCheck()
    {
        bool full = true;

        // Slot 0 sets the reference value, so an empty slot 0 means not full.
        if (shipUnitController.unitSlots[0].powerData == null)
        {
            return false;
        }

        int n = shipUnitController.unitSlots[0].powerData.power;

        // Powers 2, empty, 2 pass; powers 2 and 3 fail.
        foreach (var e in shipUnitController.unitSlots)
        {
            if (e.powerData == null)
            {
                continue;
            }

            if (e.powerData.power != n)
            {
                full = false;
                break;
            }
        }

        return full;
    }

    public  void OnLoadFullPreview()
    {
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public override bool LoadFullCheckPreview()
    {
        bool full = true;

        if (shipUnitController.unitSlots[0].powerData == null && shipUnitController.unitSlots[0].powerDataPreview == null)
        {
            return false;
        }

        // The reference comes from real power if present, otherwise from slot 0's preview.
        int n = shipUnitController.unitSlots[0].powerData != null
            ? shipUnitController.unitSlots[0].powerData.power
            : shipUnitController.unitSlots[0].powerDataPreview.power;

        foreach (var e in shipUnitController.unitSlots)
        {
            // A slot's preview power is also checked when its real power is absent or equals n.
            if (e.powerData != null && e.powerData.power != n)
            {
                full = false;
                break;
            }
            else if (e.powerDataPreview != null && e.powerDataPreview.power != n)
            {
                full = false;
                break;
            }
        }

        return full;
    }
}
