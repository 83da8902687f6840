/*
 * Stores damage dealt to this ship on its line during turn calculation. At the start of the next
 * player turn, it loads that amount as extra power, shows it on the Text part and clears it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.VFX;
using Object = System.Object;

public class Skill_StrikeBack : ShipUnitSkill,IPlayerTurnPre, ITurnCaculate_Damaged
{
    private int damage;

    TextMeshPro text;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        if(text !=null)
        text.text="0";
    }
    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (damageMaker.battleResultInfo != null && damageMaker.target == shipController && IsBattleInfoLine(damageMaker.battleResultInfo))
        {
            // Each qualifying hit replaces the stored value; for example, hits of 4 and then 6
            // leave 6.
            this.damage = damage;
            SkillTextFlow();
        }
    }

    public void OnPlayerTurnPre()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, damage));
        if(text !=null)
        text.text=damage.ToString();
        // Reset so that a turn without qualifying damage loads 0 extra power next time.
        damage = 0;
    }
}
