/*
 * Unity component that drives the click-to-use flow and the outline look of one unit skill. Init
 * stores the skill, its unit's visual and a set of outline materials. OnUpdate then runs at once
 * and on every frame: it records any power being dragged and, for IUse skills, switches the
 * sprites between an orange usable outline and the plain lit look. OnClick uses the skill only
 * when the unit's use buff allows it and no power was being dragged at the last update. For
 * single-step skills whose use count reads 0, it then restarts the unit preview.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShipUnitSkillActiveHandler : MonoBehaviour
{
    public ShipUnitSkill skill;
    private ShipUnitVisual visual;
    private Material outlineUnit;
    private Material outlineUnitNoSlot;
    private Material lit;
    private Material outlineUnitOringe;
    private Material outlineUnitOringeNoSlot;
    private Material outlineUnitOringeLighter;
    private Material outlineUnitOringeLighterNoSlot;

    /// <summary>
    /// Fetched lazily in several places, because the use buff may not exist yet at Init.
    /// </summary>
    Buff_Use buff;

    /// <summary>
    /// Copied from the dragging power on each OnUpdate. A non-null value blocks OnClick, so a click
    /// made while a power is dragged does not use the skill.
    /// </summary>
    PowerController thisFramePower;

    /// <summary>
    /// 0 before the first look is applied, 1 for the usable look, 2 for the plain look. Materials
    /// are reassigned only when this changes, not every frame.
    /// </summary>
    private int useableShowSwitch;

    public void OnClick()
    {
        if (buff == null)
        {
            buff = skill.shipUnitController.GetBuff<Buff_Use>();
        }

        if (buff.CheckUseable() && thisFramePower == null)
        {
            // Closes a preview of this unit before using the skill; single-step skills reopen it
            // below once their count reads 0.
            if (Singleton<PreviewManager>.Instance().previewUnit == visual.shipUnitController)
            {
                Singleton<PreviewManager>.Instance().EndPreview();
            }

            Use();

            // Two-step skills are left without a restarted preview.
            if (buff.count.Value == 0 && !(skill is ITwoStepUse))
            {
                skill.shipUnitController.StartPreview();
            }
        }
    }

    /// <summary>
    /// OnClick discards this result.
    /// </summary>
    public bool Use()
    {
        return skill.Used();
    }

    public bool UsePreview()
    {
        return skill.UsedPreview();
    }

    public void Init(ShipUnitSkill shipUnitSkill, bool isPlayer)
    {
        skill = shipUnitSkill;

        if (shipUnitSkill.shipUnitController != null)
        {
            visual = shipUnitSkill.shipUnitController.shipUnitVisual;
        }

        // Yellow outlines serve as hover in the plain look; orange is the default and lighter
        // orange the hover in the usable look.
        outlineUnit = Materials.GetMaterial(FilePath.outlineUnitEquiptYellow);
        outlineUnitNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptYellowNoSlot);
        lit = Materials.GetMaterial(FilePath.lit);
        outlineUnitOringe = Materials.GetMaterial(FilePath.outlineUnitOringe);
        outlineUnitOringeNoSlot = Materials.GetMaterial(FilePath.outlineUnitOringeNoSlot);
        outlineUnitOringeLighter = Materials.GetMaterial(FilePath.outlineUnitOringeLighter);
        outlineUnitOringeLighterNoSlot = Materials.GetMaterial(FilePath.outlineUnitOringeLighterNoSlot);

        buff = skill.shipUnitController.GetBuff<Buff_Use>();
        // Applies the right look at once instead of waiting for the first Update.
        OnUpdate();
    }

    private void Update()
    {
        OnUpdate();
    }

    private void OnUpdate()
    {
        if (skill == null)
        {
            return;
        }

        // Only IUse skills get the look switching; other skills keep their materials.
        if (!(skill is IUse))
        {
            return;
        }

        if (visual == null)
        {
            return;
        }

        if (buff == null)
        {
            buff = skill.shipUnitController.GetBuff<Buff_Use>();
        }

        if (buff == null)
        {
            return;
        }

        thisFramePower = PowerController.draggingPowerController;

        // Because && binds tighter than ||, this reads (active, usable or usable-preview, count 0,
        // player skill, player turn) OR (enemy skill, enemy turn). An enemy skill therefore takes
        // the usable look during every enemy turn, whatever its buff state.
        if (visual.shipUnitController.shipUnitActive
            && (buff.useable || buff.useablePreview)
            && buff.count.Value == 0
            && skill.isPlayer && Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn
            ||
            !skill.isPlayer && Singleton<BattleManager>.Instance().turnStatus == TurnStatus.EnemyTurn)
        {
            //usable
            if (useableShowSwitch != 1)
            {
                useableShowSwitch = 1;
                visual.shipUnitMod.enterMaterial = null;
                // Slotless units use the NoSlot variants and set hoverMaterialNoSlot instead of
                // hoverMaterial.
                if (visual.shipUnitController.unitSlots.Count == 0)
                {
                    visual.shipUnitMod.SetSpritesMaterial(outlineUnitOringeNoSlot);
                    visual.shipUnitMod.defaultMaterial = outlineUnitOringeNoSlot;
                    visual.shipUnitMod.hoverMaterialNoSlot = outlineUnitOringeLighterNoSlot;
                }
                else
                {
                    visual.shipUnitMod.SetSpritesMaterial(outlineUnitOringe);
                    visual.shipUnitMod.defaultMaterial = outlineUnitOringe;
                    visual.shipUnitMod.hoverMaterial = outlineUnitOringeLighter;
                }
            }
        }
        else
        {
            if (useableShowSwitch != 2)
            {
                useableShowSwitch = 2;
                visual.shipUnitMod.enterMaterial = null;
                // Default and sprites both return to the lit material, and only the hover gets a
                // yellow outline.
                visual.shipUnitMod.defaultMaterial = lit;
                visual.shipUnitMod.SetSpritesMaterial(lit);

                if (visual.shipUnitController.unitSlots.Count == 0)
                {
                    visual.shipUnitMod.hoverMaterialNoSlot = outlineUnitNoSlot;
                }
                else
                {
                    visual.shipUnitMod.hoverMaterial = outlineUnit;
                }
            }
        }
    }
}
