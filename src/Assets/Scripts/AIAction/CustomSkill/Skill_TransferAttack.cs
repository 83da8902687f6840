/*
 * Counts turns up to args[0] and then transforms the ship. The owning AI's transferAttcak flag is
 * cleared, the ship model changes, and this unit is replaced by unit 92020 at the same level and
 * place. Cannons with certain ids also get a new sprite or animation. currentTurn starts at 1 and
 * shows as "current/max" on the unit's text. The AI yells at each player turn.
 */
using TMPro;
using UnityEngine;

public class Skill_TransferAttack : ShipUnitSkill, ITurnCaculateEnd, IPlayerTurn
{
    private DynamicValue<int> currentTurn = new DynamicValue<int>(1);
    private DynamicValue<int> maxTurn = new DynamicValue<int>(0);
    private Sprite baseCannonSprite;
    private TextMeshPro text;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        extraArgs.Add(currentTurn);
        extraArgs.Add(maxTurn);
        maxTurn.Value = args[0];
        currentTurn.callback += UpdateSpecial;
        currentTurn.Value = 1;
        SkillTextFlowSpecial();
        baseCannonSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_basic_blue");

        text = FindModPartComponentByName<TextMeshPro>("Text");
        UpdateSpecial();
    }

    private void UpdateSpecial()
    {
        string str = string.Format("{0}/{1}", currentTurn.Value, maxTurn.Value);
        if (text != null)
        {
            text.text = str;
        }
    }

    public void OnTurnCaculateEnd()
    {
        currentTurn.Value++;
        // Example with args[0] = 3: the turn ends raise the counter from 1 to 2, 3 and then 4, and
        // the change runs on the third. The equality test means it runs only once.
        if (currentTurn.Value == args[0]+1)
        {
            ((TransferAIC)((EnemyShipController)shipController).AIController).transferAttcak = false;
            shipController.shipVisual.shipMod.GetComponent<ShipModChangeController>().Change(1);
            ((EnemyShipController)shipController).ReplaceUnit(92020, shipUnitController.unitData.lv, shipUnitController.coor);

            var shipUnits = GetShipCannons();
            foreach (ShipUnitController shipUnit in shipUnits)
            {
                // Cannons with id 91010 take the basic blue cannon sprite, and those with 91003
                // get their animator's Trigger.
                if(shipUnit.unitData.id == 91010)
                {
                    ChangeSprite(shipUnit, baseCannonSprite,0);
                }
                else if(shipUnit.unitData.id == 91003)
                {
                    Animator animator = shipUnit.shipUnitVisual.shipUnitMod.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.SetTrigger("Trigger");
                    }
                }
            }
        }
    }

    public void OnPlayerTurn()
    {
        ((EnemyShipController)shipController).AIController.Yell(new string[3] { "CustomYell/602_1", "CustomYell/602_2", "CustomYell/602_3" });
    }
}
