/*
 * At the start of the player turn in battle round 3, every cannon on this unit's ship gets args[0]
 * PowerAdded. The skill also drives a three-part progress display. Mod parts named "1", "2" and
 * "3" are gathered once at init. At each player turn pre they are switched on cumulatively: one in
 * round 1, two in round 2 and all three from round 3 on.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 第3回合开始时:施加X层增益至所有机炮
/// </summary>
/// 附加上此技能的单位
public class Skill_AddedAllByTurnThree : ShipUnitSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        //增加到动态获取
        for (int i = 1; i <= 3; i++)
        {
            GameObject go = FindModPartByName(i.ToString());
            if (go == null)
            {
                return;
            }
            list.Add(go);
        }
    }
    private List<GameObject> list = new List<GameObject>();


    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            OnRangeEffectUnit(delegate (ShipUnitController unit)
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            });
            SkillTextFlow();
        }
        if (list.Count == 0)
        {
            return;
        }
        if (IsBattleRoundGreaterEqualTo(3))
        {
            list[0].gameObject.SetActive(true);
            list[1].gameObject.SetActive(true);
            list[2].gameObject.SetActive(true);
        }
        else
        {
            if (Singleton<BattleManager>.Instance().round == 1)
            {
                list[0].gameObject.SetActive(true);
            }
            if (Singleton<BattleManager>.Instance().round == 2)
            {
                list[0].gameObject.SetActive(true);
                list[1].gameObject.SetActive(true);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
