/*
 * Counts overclocks per battle round in dic, keyed by round number, and shows the active sprite.
 * At a player turn it creates two powers for each overclock counted in the previous round and
 * restores the normal sprite. Preview does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_OverclockLoadNextTurnTwo : ShipUnitSkill, IOverclock, IPlayerTurn
{
    Dictionary<int,int> dic = new Dictionary<int, int>();

    Sprite normal;
    Sprite active;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_premeditation");
        active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_premeditation_active");
        dic.Clear();
    }

    public void OnPlayerTurn()
    {
        foreach (var item in dic.Keys)
        {
            // Example: two overclocks in round 3 store dic[3] = 2, so when round reads 4 the loop
            // creates four powers.
            if(item == Singleton<BattleManager>.Instance().round - 1)
            {
                for (int i = 0; i < dic[item] * 2; i++)
                {
                    CreatePower();
                }
                ChangeSprite(normal);
                SkillTextFlow();
            }
        }
    }

    public void OnOverclock(PowerData powerData)
    {
        int num = Singleton<BattleManager>.Instance().round;
        if (!dic.ContainsKey(num))
        {
            dic.Add(num, 1);
        }
        else
        {
            dic[num]++;
        }

        ChangeSprite(active);
        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
    }
}
