/*
 * Heals a percentage of max HP, or all of max HP when the recoverAll define flag is set. It shows
 * the percentage and the amount in indexes 0 and 1 and marks the bounty finished after healing.
 */
using UnityEngine;

public class OC_HPPercentageWanted_Bounty : OptionContent
{
    int hp;
    public override void OnOptionInit(ref string des)
    {

        int percentage = args[0];
        des.Replace(args[0].ToString(), percentage.ToString());
        if (!Define.defineValue.recoverAll)
        {
            // 50 percent of max 120 gives 60; any fraction is truncated by the cast.
            hp = (int)(percentage * Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP / 100.0f);
        }
        else
        {
            hp = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP;
        }
        ReplayceIndex(0, ref des, percentage.ToString());
        ReplayceIndex(1, ref des, hp.ToString());
        // With recoverAll set, the whole description is replaced by fixed text, discarding both
        // index replacements above.
        if(Define.defineValue.recoverAll)
        {
            des = "恢复全部血量";
        }
    }

    public override bool Check()
    {
        if (!Singleton<ShipDatasManager>.Instance().currentPlayerShipData.CheckNormalHP(hp))
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(hp);
        SetBountyFinished();
    }
}
