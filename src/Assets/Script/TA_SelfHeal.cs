/*
 * At battle end, calls SetHP_Normal(args[0]) on this ship's data and blinks.
 */
using UnityEngine;

public class TA_SelfHeal : TalentSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        shipData.SetHP_Normal(args[0]);
        Blink();
    }
}
