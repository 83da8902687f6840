/*
 * Makes Normal enemies in small phase 0 surrender before battle start. At process init it installs
 * a hook that drops the first entry from each list under keys 0, 1 and 2 of the battle event
 * table.
 */
using System.Collections.Generic;
using UnityEngine;

public class TA_FamouseSurrender : TalentSkill, IBattleStartPreBefore, IProcessInited
{
    public void OnBattleStartPreBefore()
    {
        var currentSmallPhase = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase;

        if ((Singleton<BattleManager>.Instance().enemyShip.shipData as EnemyShipData).enemyType == EnemyType.Normal && currentSmallPhase == 0)
        {
            Singleton<BattleManager>.Instance().enemyShip.AIController.surrender = true;
        }
    }

    public void OnProcessInited()
    {
        Singleton<WantedManager>.Instance().wantedProcess.setBattleEventAction = Check;
    }

    private void Check(Dictionary<int,List<int>> tempDic)
    {

        // Needs all three keys to be present with at least one entry each; otherwise the
        // dictionary lookup or RemoveAt throws.
        tempDic[0].RemoveAt(0);
        tempDic[1].RemoveAt(0);
        tempDic[2].RemoveAt(0);
    }
}
