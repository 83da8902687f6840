/*
 * Each load into its own unit adds a public source to a Buff_PowerRate on this skill and shows the
 * lose-circuit effect object; at player turn init the effect is hidden again only once that buff
 * is gone.
 */
using UnityEngine;

public class Skill_LoseNextDouble : ShipUnitSkill, IPlayerTurnInit, IPowerLoaded
{
    GameObject effect;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The effect part may be missing, so each use of it checks for null; it starts hidden
        // until the first load.
        effect = FindModPartByName("MovingLightByValue_LoseCircuit");
        if(effect != null)
        {
            effect.gameObject.SetActive(false);
        }
    }

    public void OnPlayerTurnInit()
    {
        if(this.GetBuff<Buff_PowerRate>() == null)
        {
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        this.AddBuff<Buff_PowerRate>().AddSourcePublic();
        SkillTextFlow();
        if (effect != null)
        {
            effect.gameObject.SetActive(true);
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        this.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
    }
}
