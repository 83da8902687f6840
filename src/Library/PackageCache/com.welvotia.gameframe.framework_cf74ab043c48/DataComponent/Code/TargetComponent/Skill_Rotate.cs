/*
 * Turns the eight cells that ring a 3x3 block one step each time a power of the other flag is
 * loaded from a source that has a power controller, and turns the sprite 45 degrees to match.
 * Previews do the same moves with StartTeleportForce on EnemyShipController and count them in
 * times. OnPreviewEnd then reverses every counted step and resets the counter. The skill also
 * hands the opposite line's units, and its own ship's other units, to range-effect callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class Skill_Rotate : ShipUnitSkill, IPowerLoadedAfter,IPreviewEnd,IRangeEffectSelfUnit,IRangeEffectUnit
{
    /// <summary>
    /// Ring cells in order around the centre (1,1); each entry borders the next, and the last
    /// borders the first.
    /// </summary>
    public List<Vector2Int> coors=new List<Vector2Int>();
    int times=0;
    SpriteRenderer sprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        coors.Add(new Vector2Int(0,0));
        coors.Add(new Vector2Int(0,1));
        coors.Add(new Vector2Int(0,2));
        coors.Add(new Vector2Int(1,2));
        coors.Add(new Vector2Int(2,2));
        coors.Add(new Vector2Int(2,1));
        coors.Add(new Vector2Int(2,0));
        coors.Add(new Vector2Int(1,0));
        sprite = this.FindModPartComponentByName<SpriteRenderer>("Sprite");
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.from == null)
            return;
        if (powerData.from.powerController == null)
            return;
        // If Exchange swaps two cells, these seven calls move every entry one index forward, with
        // the last wrapping to 0. For example, A..H becomes H,A..G.
        shipController.Exchange(coors[coors.Count-1],coors[0]);
        for (int i = coors.Count-1;i>1;i--)
        {
            shipController.Exchange(coors[i],coors[i-1]);
        }
        // Subtracts 45 degrees on z per step.
        sprite.transform.localRotation=Quaternion.Euler(sprite.transform.eulerAngles-new Vector3(0,0,45f));
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.from == null)
            return;
        if (powerData.from.powerController == null)
            return;
        // Counts preview steps so that OnPreviewEnd knows how many to undo.
        times++;
        ((EnemyShipController)shipController).StartTeleportForce(coors[coors.Count-1],coors[0]);
        for (int i = coors.Count-1;i>1;i--)
        {
            ((EnemyShipController)shipController).StartTeleportForce(coors[i],coors[i-1]);
        }
        sprite.transform.localRotation=Quaternion.Euler(sprite.transform.eulerAngles-new Vector3(0,0,45f));
    }

    public void OnPreviewEnd()
    {
        // Under the same swap reading, each pass of seven moves shifts every entry back one index,
        // which undoes one forward step.
        for (int i = 0; i < times; i++)
        {
            ((EnemyShipController)shipController).StartTeleportForce(coors[0],coors[coors.Count-1]);
            for(int j =0;j<coors.Count - 2;j++)
                ((EnemyShipController)shipController).StartTeleportForce(coors[j],coors[j+1]);
        }
        // Restores the angle in one go. For example, times 3 adds 135 degrees.
        sprite.transform.localRotation=Quaternion.Euler(sprite.transform.eulerAngles+new Vector3(0,0,45f*times));
        times = 0;
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        // Every unit returned for the opposite ship's line gets the action.
        var list = GetOppositeShipUnitsByLine(OppositeShipY());
        foreach (var shipUnitController in list)
        {
            action(shipUnitController);
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        var list = GetShipUnits();
        foreach (var shipUnitController in list)
        {
            // Excludes this unit itself.
            if(shipUnitController!=this.shipUnitController)
            action(shipUnitController);
        }
    }
}
