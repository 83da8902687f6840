/*
 * On charge, the skill creates args[0] power in White, Blue and Purple; for example args[0] = 2
 * gives three separate 2-power entries. The preview mirrors this without the skill text.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 能量转换
/// <para>args[0](int) = 生成量 = 2</para>
/// </summary>
public class Skill_DoubleCoreGenerate : ShipUnitSkill, ICharge
{
    public void OnCharge()
    {
        CreatePower(args[0], PowerColor.White);
        CreatePower(args[0], PowerColor.Blue);
        CreatePower(args[0], PowerColor.Purple);
        SkillTextFlow();
    }

    public void OnChargePreview()
    {

        CreatePowerPreview(args[0], PowerColor.White);
        CreatePowerPreview(args[0], PowerColor.Blue);
        CreatePowerPreview(args[0], PowerColor.Purple);
    }
}
