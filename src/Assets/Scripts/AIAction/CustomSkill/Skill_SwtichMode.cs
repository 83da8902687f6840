/*
 * Switches the ship between two modes on each break. The break plays the ship_moon animation,
 * moves laser 2 to side 1 or -1 depending on the current mode, and flips the local flag. At the
 * end of turn calculation, the owning AI yells about the new mode and flips its own transfer flag
 * once.
 */
using UnityEngine;


public class Skill_SwtichMode : ShipUnitSkill, ITurnCaculateEnd, IBreak
{
    private bool isTransfer;
    private bool transferAttack = true;

    public void OnBreak()
    {
        isTransfer = true;
        Animator animator = FindShipControllerModPartByName<Animator>("ship_moon");
        if (animator != null)
        {
            animator.SetTrigger("Tri");
            shipController.shipVisual.shipMod.SetLaserPos(2, transferAttack ? 1 : -1);
        }
        transferAttack = !transferAttack;
    }

    public void OnBreakPreview()
    {
    }

    public void OnTurnCaculateEnd()
    {
        if (isTransfer)
        {
            if (!transferAttack)
            {
                ((EnemyShipController)shipController).AIController.Yell("CustomYell/303_1", 1);
            }
            else
            {
                ((EnemyShipController)shipController).AIController.Yell("CustomYell/303_2", 1);
            }
            ((TransferAIC)((EnemyShipController)shipController).AIController).transferAttcak = !((TransferAIC)((EnemyShipController)shipController).AIController).transferAttcak;
            SkillTextFlowSpecial();
            isTransfer = false;
        }
    }
}
