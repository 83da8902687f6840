/*
 * Shows mist effects over opposite-side units and keeps a pool of them for reuse. Each time this
 * unit's own power loads, OnPowerLoaded picks a random opposite unit in the line given by
 * OppositeShipY that has no mist yet this turn, and SetMist places a mist at that unit's position.
 * The "Open" bool on each effect marks it as in use. OnTurnCaculate closes every effect and
 * forgets the chosen units, so each turn starts fresh. While any mist is open, a move by the other
 * side makes the owning enemy yell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;
using Utils;

public class Skill_Mist : ShipUnitSkill, ITurnCaculate, IPowerLoaded, IRangeEffectUnit,
    IMove
{
    /// <summary>
    /// Pool of mist effects. Closed ones are reused before any new one is loaded, and
    /// RemoveListener destroys their parent objects.
    /// </summary>
    public List<VisualEffect> mists = new List<VisualEffect>();
    /// <summary>
    /// Maps each unit that got a mist this turn to that mist. It stops OnPowerLoaded from picking
    /// the same unit twice before OnTurnCaculate clears it.
    /// </summary>
    private Dictionary<ShipUnitController, VisualEffect> results = new Dictionary<ShipUnitController, VisualEffect>();

    public void OnTurnCaculate()
    {
        foreach (VisualEffect visualEffect in mists)
        {
            visualEffect.SetBool("Open", false);

            visualEffect.transform.GetChild(0).gameObject.SetActive(false);
        }
        results.Clear();
    }

    private VisualEffect SetMist(Vector3 pos)
    {
        VisualEffect _visualEffect = null;
        foreach (VisualEffect visualEffect in mists)
        {
            // The first effect whose "Open" flag is false is free for reuse.
            if (!visualEffect.GetBool("Open"))
            {
                _visualEffect = visualEffect;
                break;
            }
        }

        // If no effect is free, a new one is loaded and added to the pool, so the pool only grows
        // until RemoveListener.
        if (_visualEffect == null)
        {
            _visualEffect = Singleton<ResourcesManager>.Instance()
                .Load<GameObject>(FilePath.mist).GetComponentInChildren<VisualEffect>();
            mists.Add(_visualEffect);
        }
        _visualEffect.transform.position = pos;
        _visualEffect.SetBool("Open", true);
        _visualEffect.transform.GetChild(0).gameObject.SetActive(true);

        return _visualEffect;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();


        foreach (VisualEffect visualEffect in mists)
        {
            if (visualEffect != null)
            {
                Singleton<MonoManager>.Instance().Destroy(visualEffect.transform.parent.gameObject);
            }
        }
        mists.Clear();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController!= shipUnitController)
        {
            return;
        }

        var result = GetOppositeShipUnitsByLine(OppositeShipY());
        List<ShipUnitController> may = new List<ShipUnitController>();
        foreach (ShipUnitController shipUnit in result)
        {
            // This filter also keeps results.Add below from ever meeting a duplicate key.
            if (!results.ContainsKey(shipUnit))
            {
                may.Add(shipUnit);
            }
        }

        ShipUnitController _result = UtilsClass.GetRandom(may);
        // A null pick ends the call with no mist and no skill text.
        if (_result == null)
        {
            return;
        }

        results.Add(_result, SetMist(_result.transform.position));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        var result = GetOppositeShipUnitsByLine(OppositeShipY());
        foreach (ShipUnitController shipUnit in result)
        {
            action(shipUnit);
        }
    }

    /// <summary>
    /// 对面移动到雾里
    /// </summary>
    /// <param name="shipController"></param>
    /// <param name="y"></param>
    public void OnMove(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            return;
        }
        // One open mist is enough; the break stops after a single yell.
        foreach (VisualEffect visualEffect in mists)
        {
            if (visualEffect.GetBool("Open"))
            {
                (this.shipController as EnemyShipController).AIController.Yell(new string[2] { "CustomYell/304_1", "CustomYell/304_2" });

                break;
            }
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
    }
}
