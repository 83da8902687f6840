/*
 * Deals args[0] damage to the opposite ship at each enemy turn end unless that ship has a loaded
 * unit in the mirrored column on the opposite line. The skill adds its damagePreview to the
 * opposite controller's staticDamagePreviews at init, and RemoveListener takes it out. canPreview
 * turns on at battle start and player turn end and off at enemy turn end. While it is on, each
 * OnUpdater call reruns CheckMirror, sets the preview and toggles a mirrored mark. CheckMirror
 * also shows the red part when the ship is unprotected and the green part when it is protected.
 */
using System.Collections.Generic;
using UnityEngine;
public class Skill_Mirror : ShipUnitSkill, IUpdater, IEnemyTurnEnd, IPlayerTurnEnd, IBattleStart
{
    private DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    private ShipController op;
    private GameObject mark;
    private bool canPreview;
    private GameObject red;
    private GameObject green;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        op = OppositeController();
        // RemoveListener removes this entry again, so init and removal must pair up or a stale
        // preview stays in the opposite list.
        op.staticDamagePreviews.Add(damagePreview);

        damagePreview.callback = UpdataOnce;
        red = FindModPartByName("red");
        green = FindModPartByName("green");
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        if (op != null)
        {
            op.staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnEnemyTurnEnd()
    {
        // Preview is switched off before damage resolves so OnUpdater stops overwriting
        // damagePreview, and it resumes on player turn end.
        canPreview = false;

        if (mark != null)
        {
            mark.gameObject.SetActive(false);
        }

        if (!CheckMirror())
        {
            DamageMaker _damageMaker = new DamageMaker(op, shipController, args[0]);
            _damageMaker.Damage();

            SkillTextFlow();
        }
    }

    private bool CheckMirror()
    {
        List<ShipCell> shipCells = op.shipData.GetShipCellsByLine(OppositeShipY());
        // Mirrored column is the opposite center x plus own center x minus own x; for example,
        // centers 3 and 4 with own x 2 give 5.
        int _x = op.shipData.shipCenter.x + shipData.shipCenter.x - shipUnitController.coor.x;
        // While previewing, planned loads count through GetLoadedSlotNumPreview; otherwise actual
        // loads count through GetLoadedSlotNum.
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            foreach (ShipCell shipCell in shipCells)
            {
                if (shipCell.shipUnitController != null && shipCell.shipUnitController.coor.x == _x && shipCell.shipUnitController.GetLoadedSlotNumPreview() > 0)
                {
                    if (red != null)
                    {
                        red.SetActive(false);
                    }
                    if (green != null)
                    {
                        green.SetActive(true);
                    }
                    return true;
                }
            }
        }
        else
        {
            foreach (ShipCell shipCell in shipCells)
            {
                if (shipCell.shipUnitController != null && shipCell.shipUnitController.coor.x == _x && shipCell.shipUnitController.GetLoadedSlotNum() > 0)
                {
                    if (red != null)
                    {
                        red.SetActive(false);
                    }
                    if (green != null)
                    {
                        green.SetActive(true);
                    }
                    return true;
                }
            }
        }

        // Reached only when no unit on that line at column _x has a loaded slot.
        if (red != null)
        {
            red.SetActive(true);
        }
        if (green != null)
        {
            green.SetActive(false);
        }
        return false;
    }

    private void UpdataOnce()
    {
        Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
    }

    private void DamagePreview()
    {
        if (!CheckMirror())
        {
            // Preview shows the full args[0] when unprotected and 0 when protected.
            damagePreview.Value = args[0];
            MarkOn();
            return;
        }
        damagePreview.Value = 0;
        MarkOff();
    }

    public void OnUpdater()
    {
        if (canPreview)
        {
            DamagePreview();
        }
    }

    private void LoadMark()
    {
        if (mark == null)
        {
            mark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.mirror_mark);
            mark.transform.SetParent(shipUnitController.transform);
            mark.transform.localScale = Vector3.one;
        }
        mark.gameObject.SetActive(true);
        Vector3 pos = shipData.grid.GetWorldPosition(shipUnitController.coor.x, shipUnitController.coor.y) + Define.halfCell;
        // Negating x places the mark at the world position mirrored across x = 0.
        mark.transform.position = new Vector3(-pos.x, pos.y, pos.z);
    }

    public void MarkOn()
    {
        // Unlike MarkOff, showing the warning child requires canPreview.
        if (!canPreview)
        {
            return;
        }
        LoadMark();
        mark.gameObject.SetActive(true);
        mark.transform.GetChild(0).gameObject.SetActive(true);
        mark.transform.GetChild(1).gameObject.SetActive(false);
    }

    public void MarkOff()
    {
        LoadMark();
        mark.transform.GetChild(0).gameObject.SetActive(false);
        mark.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void OnBattleStart()
    {
        canPreview = true;
    }

    public void OnPlayerTurnEnd()
    {
        canPreview = true;
    }
}
