/*
 * The skill holds a random wind direction, up or down, that is rolled once in Init and again after
 * every turn calculation. During move checks (real and preview), it sets the matching static
 * ShipMoveCell free-move flag. Two visual effects show the direction, with only the matching one
 * open, and both are destroyed when the skill is removed.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.VFX;

public class BE_FreeMoveStrom : BattleEventSkill, ITurnCaculateEnd, IMoveCheck
{
    private VisualEffect up;
    private VisualEffect down;

    public override void Init(DataBattleEvent dataBattleEvent, ShipData shipData, ShipController shipController)
    {
        base.Init(dataBattleEvent, shipData, shipController);
        up = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectBattleEvent + "WindFieldUp")
            .GetComponent<VisualEffect>();
        down = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectBattleEvent + "WindFieldDown")
            .GetComponent<VisualEffect>();
        up.transform.position = Vector3.zero;
        down.transform.position = Vector3.zero;
        up.SetBool("Open",false);
        down.SetBool("Open",false);
        // This rolls the first direction, so it must come after up and down are loaded, because
        // OnTurnCaculateEnd opens one of them.
        OnTurnCaculateEnd();
    }

    protected override void RemoveBattleSkill()
    {
       base.RemoveBattleSkill();
       Singleton<MonoManager>.Instance().Destroy(up.gameObject);
       Singleton<MonoManager>.Instance().Destroy(down.gameObject);
    }

    private bool isUp;

    /// <summary>
    /// This only ever sets a flag to true; nothing in this class clears freeMoveUp or freeMoveDown.
    /// </summary>
    public void OnMoveCheck(ShipController shipController)
    {
        if (isUp)
        {
            ShipMoveCell.freeMoveUp = true;
        }
        else
        {
            ShipMoveCell.freeMoveDown = true;
        }
    }

    public void OnMoveCheckPreview(ShipController shipController)
    {
        if (isUp)
        {
            ShipMoveCell.freeMoveUp = true;
        }
        else
        {
            ShipMoveCell.freeMoveDown = true;
        }
    }

    public void OnTurnCaculateEnd()
    {
        // A roll of 0 selects down, and any other roll selects up.
        if (Utils.UtilsClass.RandomRange(0,2)==0)
        {
            isUp = false;
        }
        else
        {
            isUp = true;
        } 

        if (!isUp)
        {
            up.SetBool("Open", false);
            down.SetBool("Open", true);
        }
        else
        {
            up.SetBool("Open", true);
            down.SetBool("Open", false);
        }
        
        Blink();
    }
}
