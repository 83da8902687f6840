/*
 * Runs a countdown skill. When the countdown fires, it destroys the frontest cells of both its own
 * ship and the opposing ship with burning effects, plays a destroy animation, starts a fire-dust
 * effect once and makes the enemy AI yell. A top-layer UI panel with a text and three count images
 * is built on the first player turn and refreshed on every update from the Buff_CountDown values.
 * RemoveListener hides and destroys that panel. The range effect covers the same frontest cells
 * that the countdown destroys.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
using Utils;
using Object = System.Object;

public class Skill_Snap: ShipUnitSkill, ICountDown, IPlayerTurnInit, IUpdater ,IRangeEffectCell
{
    private Animator animator;
    GameObject fireDust;

    TextMeshProUGUI text;
    List<Image> images = new List<Image>();

    Buff_CountDown buff;

    string desExtra;
    /// <summary>
    /// red marks the text and the filled count images; redalhpa marks the remaining images.
    /// </summary>
    Color red =UtilsClass.GetColor255(255, 76, 76, 200);
    Color redalhpa =UtilsClass.GetColor255(176, 176, 176, 50);

    public void OnPlayerTurnInit()
    {
        // text doubles as the built-once flag: after the first turn the panel exists, so later
        // turns return at once.
        if (text != null)
            return;
        // The prefab is loaded under the top UI layer. Its count images are looked up by child
        // name, so the prefab must contain Count1 to Count3.
        var findModPartComponentByName = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit+"UI_Snap",Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform);
        findModPartComponentByName.transform.localScale = Vector3.one;
        images.Add(findModPartComponentByName.transform.Find("Count1").GetComponent<Image>());
        images.Add(findModPartComponentByName.transform.Find("Count2").GetComponent<Image>());
        images.Add(findModPartComponentByName.transform.Find("Count3").GetComponent<Image>());
        text = findModPartComponentByName.GetComponentInChildren<TextMeshProUGUI>();
        text.color = red;
        // The buff and the localized format string are captured here. Refresh reads both and
        // returns early until this has run, because text is still null.
        buff = shipUnitController.GetBuff<Buff_CountDown>();
        desExtra = Lean.Localization.LeanLocalization.GetTranslationText("ExtraDes/92069_1");
    }

    void Refresh()
    {
        if (text == null)
            return;
        text.text = string.Format(desExtra, buff.count.Value);
        // oldv is countLimit minus count, and that many images, starting from the first, turn red.
        // For example, a limit of 3 and a count of 1 give oldv 2: Count1 and Count2 are red and
        // Count3 is faded.
        var oldv = buff.countLimit.Value-buff.count.Value;
        
        for (int i = 0;i< images.Count;i ++)
        {
            if (i < oldv)
            {
                images[i].color = red;
            }
            else
            {
                images[i].color = redalhpa;
            }
        }

    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if (text != null)
        {
            // The text's parent is treated as the panel root, and its UIAAHideController hides and
            // destroys it.
            text.transform.parent.GetComponent<UIAAHideController>().HideAndDestroy();
        }
    }

    public void OnCountDown()
    {
        // Each frontest cell gets a burning effect at its position before DestroyCell removes it;
        // the opposing ship's cells are handled the same way below.
        var frontestCellList = GetShipCellsFrontest();
        if (frontestCellList.Count > 0)
        {
            foreach (var obj in frontestCellList)
            {
                CreateBurningEffect(obj.obj.transform.position,shipController);
                shipController.DestroyCell(obj.coor);
            }
        }

        var oppfrontestCellList = GetOppositeShipCellsFrontest();
        var opp = OppositeController();
        if (oppfrontestCellList.Count > 0)
        {
            foreach (var obj in oppfrontestCellList)
            {
                CreateBurningEffect(obj.obj.transform.position,opp);
                opp.DestroyCell(obj.coor);
            }
        }
        // The animator is looked up again on each countdown rather than kept from init.
        animator = this.FindShipControllerModPartByName<Animator>("ship_destroy");
        if (animator != null)
        {
            animator.SetTrigger("Tri");
        }

        // fireDust is created once and kept, so later countdowns do not spawn it again.
        if (fireDust == null)
        {
            fireDust =
                Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.fireDust);
            fireDust.transform.SetParent(shipController.shipVisual.shipMod.particle.transform);
            fireDust.transform.localScale =Vector3.one;
            fireDust.transform.position = Vector3.zero;
        }
        
        ((EnemyShipController) shipController).AIController.Yell("CustomYell/905_" + ++num.Value, 1f);
        // The yell above uses the incremented num as its key suffix, so each countdown picks the
        // next yell key.
        SkillTextFlow();
    }

    void CreateBurningEffect(Vector3 pos,ShipController shipController)
    {
        var burning =
            Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.burning);
        burning.transform.SetParent(shipController.shipVisual.shipMod.particle.transform);
        burning.transform.localScale =Vector3.one;
        burning.transform.position =pos;
        // The x components of both noise speeds are negated on each spawned effect, mirroring the
        // horizontal scroll.
        var vs = burning.GetComponent<VisualEffect>();
        var v1 = vs.GetVector2("NoiseSpeed");
        var v2 = vs.GetVector2("NoiseColorSpeed");
        vs.SetVector2("NoiseSpeed", new Vector2(-v1.x, v1.y));
        vs.SetVector2("NoiseColorSpeed", new Vector2(-v2.x, v2.y));
    }

    public void OnUpdater()
    {
        Refresh();
    }

    /// <summary>
    /// Lists the same cells that OnCountDown destroys: its own frontest cells first, then the
    /// opposing ones.
    /// </summary>
    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        var SelfFrontestCell = GetShipCellsFrontest();
        if (SelfFrontestCell.Count > 0)
        {
            foreach (var target in SelfFrontestCell)
            {
                action(target);
            }
        }
        var OppositeFrontestCell = GetOppositeShipCellsFrontest();
        if (OppositeFrontestCell.Count > 0)
        {
            foreach (var target in OppositeFrontestCell)
            {
                action(target);
            }
        }
    }
}
