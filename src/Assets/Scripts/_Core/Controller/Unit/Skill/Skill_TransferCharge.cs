/*
 * Enemy-side skill that counts damage dealt to units on its own side and transforms the ship at
 * the end of turn calculation once the total reaches args[0]. currentDamage and maxDamage are
 * added to extraArgs and shown as "current/max" on the "Text1" mod part. The transform sets the
 * AI's transferAttcak flag, switches the ship mod to state 0 and replaces this unit with id 92019
 * at its level and coordinates. It then changes cannons chosen by id. The ship must be an
 * EnemyShipController whose AIController is a TransferAIC, since the casts are not checked.
 */
using TMPro;
using UnityEngine;
//移形换影使用

/// <summary>
/// 单独使用时， 正位转移
/// </summary>
/// 附加上此技能的单位,
public class Skill_TransferCharge : ShipUnitSkill, ITurnCaculateEnd, ITurnCaculate_Damaged, IPlayerTurn
{
    DynamicValue<int> currentDamage = new DynamicValue<int>(0);
    DynamicValue<int> maxDamage = new DynamicValue<int>(0);

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        isTransfer = false;

        extraArgs.Add(currentDamage);
        extraArgs.Add(maxDamage);

        maxDamage.Value = args[0];

        currentDamage.callback += UpdateSpecial;
        // Value is set before text is found, so UpdateSpecial is also called at the end of init to
        // write the first "0/max" text.
        currentDamage.Value = 0;

        SkillTextFlowSpecial();

        baseCannonSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_basic_ghost");
        text = FindModPartComponentByName<TextMeshPro>("Text1");

        UpdateSpecial();
    }

    private void UpdateSpecial()
    {
        string name = $"{currentDamage.Value}/{maxDamage.Value}";
        if (text != null)
        {
            text.text = name;
        }
    }

    bool isTransfer;
    Sprite baseCannonSprite;
    TextMeshPro text;
    //击破后转移

    public void OnTurnCaculateEnd()
    {
        if (isTransfer)
        {
            //敌方被打穿, 攻击从机翼发出
            ((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak = true;
            //自身降级
            SkillTextFlow();
            shipController.shipVisual.shipMod.GetComponent<ShipModChangeController>().Change(0);

            (shipController as EnemyShipController).ReplaceUnit(92019, shipUnitController.unitData.lv, shipUnitController.coor);

            //其他机炮降级
            foreach (ShipUnitController item in GetShipCannons())
            {
                // Cannons with id 91010 get the sprite loaded at init. Cannons with id 91003 fire
                // their Animator's "Trigger" when an Animator exists.
                if (item.unitData.id == 91010)
                {
                    //Buff组降级
                    ChangeSprite(item, baseCannonSprite);
                    continue;
                }
                if (item.unitData.id == 91003)
                {
                    //箱炮 -- basic
                    Animator animator = item.shipUnitVisual.shipUnitMod.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.SetTrigger("Trigger");
                    }
                }
            }
        }
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (IsSameFlag(damageMaker.target))
        {
            // Adds damageMaker.damage, not the damage parameter. With args[0] = 10, hits of 4 and
            // 7 bring the total to 11 and set isTransfer.
            currentDamage.Value += damageMaker.damage;
            if (currentDamage.Value >= args[0])
            {
                isTransfer = true;
            }
        }
    }

    public void OnPlayerTurn()
    {
        (shipController as EnemyShipController).AIController.Yell("CustomYell/602_4", "CustomYell/602_5");
    }
}
