/*
 * Gives its unit three colour shields, with colour values 1 to 3 mapped to slots 0 to 2. The first
 * load of a colour into this unit raises that shield. A load of the same colour from an enemy-side
 * unit in the facing line takes the shield down. Each slot has a real flag, a preview flag and a
 * VisualEffect driven by its Trigger and Preview booleans. While any flag of the active set is up,
 * RefreshReplace keeps DamagedReplace registered on this unit's power line container, and removes
 * it otherwise. All shields reset when turn calculation ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

/// <summary>
/// 首次受到红绿蓝色的装填时额外计算 N 次分数
/// </summary>
public class Skill_ColorShield : ShipUnitSkill,ITurnCaculateEnd,ILoadPower,IPreviewEnd,IRangeEffectSelfUnit
{
    /// <summary>
    /// Three effects found by name at setup and indexed like the colour flags; the show, hide and
    /// preview helpers do nothing unless all three were collected.
    /// </summary>
    private List<VisualEffect> shields = new List<VisualEffect>();
    private List<DynamicValue<bool>> loadedColor = new List<DynamicValue<bool>>();
    private List<DynamicValue<bool>> loadedColorPreview = new List<DynamicValue<bool>>();
    /// <summary>
    /// Count of shields raised since the last reset, static and so shared by every instance of this
    /// skill. When it falls to zero it is moved to -1, so it must climb back to at least one before
    /// another removal can yell.
    /// </summary>
    private static int hasShieldInTurnStart;
    
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        loadedColor.Add(new DynamicValue<bool>(false));
        loadedColor.Add(new DynamicValue<bool>(false));
        loadedColor.Add(new DynamicValue<bool>(false));
        loadedColorPreview.Add(new DynamicValue<bool>(false));
        loadedColorPreview.Add(new DynamicValue<bool>(false));
        loadedColorPreview.Add(new DynamicValue<bool>(false));
        for (int i = 0; i < 3; i++)
        {
            SignInDynamicValuePair(loadedColor[i],loadedColorPreview[i]);
        }
        shields.Add(FindModPartComponentByName<VisualEffect>("Shield_1"));
        shields.Add(FindModPartComponentByName<VisualEffect>("Shield_2"));
        shields.Add(FindModPartComponentByName<VisualEffect>("Shield_3"));
        // Every shield starts hidden and unpreviewed.
        foreach (var shield in shields)
        {
            shield.SetBool("Trigger",false);
            shield.SetBool("Preview",false);
        }
    }
    /// <summary>
    /// Clears every real flag and effect and the shared count; outside preview all flags are then
    /// false, so RefreshReplace unregisters the handler.
    /// </summary>
    public void OnTurnCaculateEnd()
    {
        for (int i = 0; i < 3; i++)
        {
            loadedColor[i].Value = false;
            HideEffect(i);
        }

        hasShieldInTurnStart = 0;
        RefreshReplace();
    }

    void ShowEffect(int order)
    {
        if (shields.Count!=3)
        {
            return;
        }
        // The Trigger flag marks a raised shield, and RefreshPos reads it to lay out the visible
        // ones.
        shields[order].SetBool("Trigger",true);
        RefreshPos();
    }

    void LoadPreviewEffect(int order)
    {
        if (shields.Count!=3)
        {
            return;
        }
        shields[order].SetBool("Preview",true);
    }

    void HideEffect(int order)
    {
        if (shields.Count!=3)
        {
            return;
        }
        shields[order].SetBool("Trigger",false);
        shields[order].SetBool("Preview",false);
    }

    void RefreshPos()
    {
        List<Transform> ts = new List<Transform>();
        foreach (var shield in shields)
        {
            if (shield.GetBool("Trigger"))
            {
                ts.Add(shield.transform);
            }
        }
        for (int i = 0; i < ts.Count; i++)
        {
            // Raised shields are packed leftwards in list order whatever their slot: the first at
            // x -0.8, the second at -1.05, the third at -1.3.
            ts[i].transform.localPosition = new Vector3(-0.8f-i*0.25f,0);
        }
    }

    /// <summary>
    /// This is the handler registered on the line container while a shield is up; it returns 0
    /// whatever its inputs.
    /// </summary>
    int DamagedReplace(PowerDataLineContainer powerDataLineContainer,int result)
    {
        return 0;
    }
    void RefreshReplace()
    {
        var show = false;
        // Previewing reads the preview flags and otherwise the real flags; any single true flag is
        // enough to register the handler.
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            for (int i = 0; i < 3; i++)
            {
                if (loadedColorPreview[i].Value)
                {
                    show = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (loadedColor[i].Value)
                {
                    show = true;
                    break;
                }
            }
        }

        if (show)
        {
            // Add and remove both target the container for this unit's coor.y line.
            GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(DamagedReplace);
        }
        else
        {
            GetPowerDataLineContainer(shipUnitController.coor.y).RemoveDamagedReplaces(DamagedReplace);
        }
    }
    /// <summary>
    /// Loads into this unit raise a shield only the first time for each colour until the next
    /// reset. Loads into other units count only when they are on the other side and in the line
    /// this unit faces.
    /// </summary>
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController)
        {
            // For example, a colour value of 2 gives order 1, which is the flag and effect for
            // Shield_2.
            int order = (int)powerData.powerColor - 1;
            if (loadedColor[order].Value==false)
            {
                loadedColor[order].Value = true;
                ShowEffect(order);
                SkillTextFlow();
                hasShieldInTurnStart += 1;
                RefreshReplace();
            }
        }
        else
        {
            if (!IsSameFlag(powerData.shipUnitController))
            {
                // Only a shield already raised in that colour can be taken down by such a load.
                if (GetOppositeShipUnitsByLine(OppositeShipY()).Contains(powerData.shipUnitController))
                {
                    int order = (int)powerData.powerColor - 1;
                    if (loadedColor[order].Value==true)
                    {
                        loadedColor[order].Value = false;
                        HideEffect(order);
                        hasShieldInTurnStart -= 1;
                        RefreshReplace();
                        if (hasShieldInTurnStart == 0)
                        {
                            hasShieldInTurnStart -= 1;
                            ((EnemyShipController) shipController).AIController.Yell(new []{"CustomYell/305_1","CustomYell/305_2"});
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Mirrors the take-down branch against the preview flags and turns on the Preview visual for
    /// that shield; loads into this unit are not previewed here.
    /// </summary>
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            if (GetOppositeShipUnitsByLine(OppositeShipY()).Contains(powerData.shipUnitController))
            {
                int order = (int)powerData.powerColor - 1;
                if (loadedColorPreview[order].Value==true)
                {
                    loadedColorPreview[order].Value = false;
                    LoadPreviewEffect(order);
                    RefreshReplace();
                }
            }
        }
    }
    
    /// <summary>
    /// Clears the preview visuals on all shields, then recomputes the handler from the flag set
    /// that the current preview state selects.
    /// </summary>
    public void OnPreviewEnd()
    {
        for (int i = 0; i < shields.Count; i++)
        {
            shields[i].SetBool("Preview",false);
        }
        RefreshReplace();
    }

    /// <summary>
    /// Reports the opposite-line units whose loads can take shields down.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            action.Invoke(unit);
        }
    }
}
