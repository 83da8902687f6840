using UnityEngine;
using UnityEngine.VFX;
using static UnityEngine.Object;

public class TA_StoneHeart : TalentSkill, IEqualListener
{
    VisualEffect ve;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        if (GetTalentGlobalValue(dataTalent.ID) == 0)
        {
            count.Value = 1;
        }
        else
        {
            count.Value = 2;
        }

        GetPowerDataLineContainer(1).AddDamagedReplaces(Replayce);

        ve = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "ColorShield_StoneHeart", shipController.transform).GetComponent<VisualEffect>();
        ve.SetBool("Trigger", true);
        // Places the shield at the laser position for the ship's center row, offset one unit to
        // the right.
        ve.transform.position = shipController.shipVisual.shipMod.laserPos[shipData.shipCenter.y].transform.position + Vector3.right;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        if (ve != null)
        {
            Destroy(ve.gameObject);
        }
    }

    public void OnEqualListener(BattleResultInfo battleResultInfo)
    {
        if (battleResultInfo.playerLine == 1
            && count.Value > 0
            && battleResultInfo.playerTotal < battleResultInfo.enemyTotal)
        {
            count.Value--;
            // Removing the replacer at zero keeps it from applying after the charges are gone.
            if (count.Value == 0)
            {
                GetPowerDataLineContainer(1).RemoveDamagedReplaces(Replayce);
                if (ve != null)
                {
                    ve.SetBool("Trigger", false);
                }
            }
        }
    }

    int Replayce(PowerDataLineContainer powerDataLineContainer, int input)
    {
        return 0;
    }
}
