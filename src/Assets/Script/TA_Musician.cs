/*
 * A talent that draws a random sequence of power values at battle start and rewards loading hand
 * powers in that exact order: each correct load moves the progress on, and finishing the sequence
 * loads extra power into every ship cannon. All state is static and shared by every instance. Only
 * the instance held in cur, the first to handle battleInit, runs the logic. The others just
 * register in enables, which multiplies the reward and makes their slot texts and blinks follow.
 * Preview loads replay the same matching on a separate progress list copied from the real one at
 * preview start. Marks are placed over the hand powers that hold the next value needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Tool;
using UnityEngine.Events;
using Tool.Database;
using Utils;
using static UnityEngine.Object;

/// <summary>
/// 乐手
/// </summary>
public class TA_Musician : TalentSkill, IBattleStartPreBefore, IBattleStartPre, IBattleClear,
    ILoadPower, IPreviewStart, IRangeEffectUnit, ICreatedPower, IPowerPointUp
{
    /// <summary>
    /// The target sequence for this battle; its length is num.Value, which is 3 or 2.
    /// </summary>
    static List<int> random3 = new List<int>();

    /// <summary>
    /// Real progress, holding the prefix of random3 matched so far by actual loads; its Count is
    /// the index of the next value needed.
    /// </summary>
    static List<int> check3 = new List<int>();
    /// <summary>
    /// Preview progress, copied from check3 in OnPreviewStart so preview loads continue from the
    /// real state.
    /// </summary>
    static List<int> check3Preview = new List<int>();
    /// <summary>
    /// Shared bar UI, loaded once and reused while the object still exists.
    /// </summary>
    static GameObject ui;
    static TMPro.TextMeshProUGUI uiText;

    /// <summary>
    /// Sound path prefixes; the loaded power value is appended to load_ and wrong.
    /// </summary>
    string load_ = "Musician_Load_";
    string wrong = "Musician_LoadWrongNote_";
    string suc = "Musician_Succ";

    /// <summary>
    /// Mark objects shared by all instances; powerControllers holds the hand powers matching the
    /// next needed value.
    /// </summary>
    static List<GameObject> marks = new List<GameObject>();
    static List<EnergyData> powerControllers = new();

    /// <summary>
    /// 管理当前生效的技能
    /// </summary>
    static TA_Musician cur;

    /// <summary>
    /// 管理所有生效的技能实例
    /// </summary>
    static List<TA_Musician> enables = new();

    /// <summary>
    /// Builds the sequence text with matched values plain and pending ones gray, then copies it to
    /// every instance's slot and the bar UI. For example, random3 [4,2,5] with check3 [4] gives "4"
    /// followed by a gray "2" and a gray "5".
    /// </summary>
    protected override void ProcessText()
    {
        if (cur != this)
        {
            return;
        }
        if (uiText == null)
        {
            return;
        }
        // An empty sequence blanks every text and returns before RefreshMarks, which indexes into
        // random3.
        if (random3.Count == 0)
        {
            foreach (var item in enables)
            {
                item.slotResult.processText.text = null;
            }
            uiText.text = null;
            return;
        }
        string str = "";
        for (int i = 0; i < random3.Count; i++)
        {
            if (check3.Count > i)
            {
                str += random3[i];
            }
            else
            {
                str += RareColor.GetColorForm(RareColor.grayString, random3[i].ToString());
            }
        }
        foreach (var item in enables)
        {
            item.slotResult.processText.text = str;
        }
        uiText.text = str;

        RefreshMarks();
    }

    /// <summary>
    /// Hides all existing marks, then adds one mark for each hand power equal to the next needed
    /// value.
    /// </summary>
    private void RefreshMarks()
    {
        if (cur != this)
        {
            return;
        }
        marks.RemoveNull();
        foreach (var item in marks)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }
        powerControllers.Clear();
        // The index is check3.Count, which Check keeps below the sequence length by clearing the
        // list on completion.
        int p = random3[check3.Count];
        var gets = Singleton<PowerManager>.Instance().GetHandPowers();
        foreach (var item in gets)
        {
            if (item.power == p)
            {
                powerControllers.Add(item);
            }
        }
        foreach (var item in powerControllers)
        {
            // Each matching power gets a mark under its aboveBase, reset to zero local position
            // and unit scale.
            GameObject mark = marks.CreateGameObjectByLowUse(item.powerController.aboveBase, FilePath.effectTalent + "UI_TA_Musician_Mark");
            mark.transform.localPosition = Vector3.zero;
            mark.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Destroys all marks and empties the shared list.
    /// </summary>
    public override void RemoveListener()
    {
        base.RemoveListener();

        marks.RemoveNull();
        foreach (var item in marks)
        {
            Destroy(item);
        }
        marks.Clear();
    }

    /// <summary>
    /// Clearing cur and enables lets BattleInit rebuild them, so the first instance to handle
    /// battleInit afterwards drives the talent.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, BattleInit);
        cur = null;
        enables.Clear();
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, BattleInit);
    }

    private void BattleInit()
    {
        if (cur == null)
        {
            cur = this;
        }
        enables.Add(this);
    }

    /// <summary>
    /// The sequence has length 3, or 2 when the talent's global value is 1. Both lists are reset
    /// before the draw.
    /// </summary>
    public void OnBattleStartPreBefore()
    {
        if (cur != this)
        {
            return;
        }
        num.Value = 3;
        if (GetTalentGlobalValue(talent.id) == 1)
        {
            num.Value = 2;
        }
        random3.Clear();
        check3.Clear();

        List<DynamicValue<int>> pool = new();
        // The pool is filled in place; the return value is not needed.
        InitNumsPool(num.Value, pool);

        var gets = UtilsClass.RandomValues(pool, num.Value);
        foreach (var item in gets)
        {
            random3.Add(item.Value);
        }
    }

    /// <summary>
    /// Each pass appends one entry per power weight, and the method recurses until the pool holds
    /// at least count entries. For example, with 2 weights and a count of 3, two passes give 4
    /// entries.
    /// </summary>
    private List<DynamicValue<int>> InitNumsPool(int count, List<DynamicValue<int>> result)
    {
        foreach (var item in Singleton<PowerManager>.Instance().powerCore.powerWeights)
        {
            result.Add(new DynamicValue<int>(item.power));
        }
        if (count <= result.Count)
        {
            return result;
        }
        else
        {
            return InitNumsPool(count, result);
        }
    }

    /// <summary>
    /// Loads the bar UI under the ship's bar panel only if it does not already exist, caches its
    /// text component, and then draws the current sequence.
    /// </summary>
    public void OnBattleStartPre()
    {
        if (cur != this)
        {
            return;
        }
        if (ui == null)
        {
            ui = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_Musician");
            ui.transform.SetParent(shipController.shipVisual.barPanel.transform);
            ui.transform.localPosition = Vector3.zero;
            ui.transform.localScale = Vector3.one;
        }
        uiText = ui.GetComponentInChildren<TMPro.TextMeshProUGUI>();
        ProcessText();
    }

    /// <summary>
    /// Emptying random3 makes ProcessText blank every text. check3 is left as it is until the next
    /// OnBattleStartPreBefore.
    /// </summary>
    public void OnBattleClear()
    {
        if (cur != this)
        {
            return;
        }
        random3.Clear();
        ProcessText();
    }

    /// <summary>
    /// Counts only loads on this side that come from a hand power controller.
    /// </summary>
    public void OnLoadPower(PowerData powerData)
    {
        if (cur != this)
        {
            return;
        }
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        Check(check3, powerData.power);

        ProcessText();
    }

    /// <summary>
    /// Mirrors Check on check3Preview without sounds. A mismatch here resets progress to empty and
    /// does not retry the value as the first entry.
    /// </summary>
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (cur != this)
        {
            return;
        }
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (random3[check3Preview.Count] == powerData.power)
        {
            check3Preview.Add(powerData.power);
            if (check3Preview.Count == num.Value)
            {
                foreach (var item in GetShipCannons())
                {
                    // The reward scales with the number of instances; for example, args[0] = 2
                    // with three instances gives 6 per cannon.
                    item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count));
                }
                Blinks();
                check3Preview.Clear();
            }
        }
        else
        {
            check3Preview.Clear();
        }
    }

    private void Blinks()
    {
        foreach (var item in enables)
        {
            item.Blink();
        }
    }

    /// <summary>
    /// A match appends the value and plays its note. When the list reaches num.Value, every cannon
    /// is paid, the success sound plays, and the list clears.
    /// </summary>
    private void Check(List<int> list, int p)
    {
        if (cur != this)
        {
            return;
        }
        if (random3[list.Count] == p)
        {
            list.Add(p);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + load_ + p);
            if (list.Count == num.Value)
            {
                foreach (var item in GetShipCannons())
                {
                    item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count));
                }
                Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + suc);
                Blinks();
                list.Clear();
            }
        }
        else
        {
            // On a mismatch, progress resets and the same value is tried as the first entry. For
            // example, with random3 [3,5,1] and progress [3], loading 3 leaves progress [3].
            list.Clear();
            if (random3[list.Count] == p)
            {
                list.Add(p);
                Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + load_ + p);
                if (list.Count == num.Value)
                {
                    foreach (var item in GetShipCannons())
                    {
                        item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count));
                    }
                    Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + suc);
                    Blinks();
                    list.Clear();
                }
            }
            else
            {
                // The wrong-note sound plays only when the value also fails to start the sequence.
                Singleton<AudioManager>.Instance().PlaySound(FilePath.soundTalent + wrong + p);
            }
        }
    }

    private void CheckPreview(List<int> list, int p)
    {
        if (cur != this)
        {
            return;
        }
        if (random3[list.Count] == p)
        {
            list.Add(p);
            if (list.Count == num.Value)
            {
                foreach (var item in GetShipCannons())
                {
                    item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0] * enables.Count));
                }
                Blinks();
                list.Clear();
            }
        }
        else
        {
            list.Clear();
            CheckPreview(list, p);
        }
    }

    /// <summary>
    /// Seeds preview progress from real progress so preview results match what real loads would do.
    /// </summary>
    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        if (cur != this)
        {
            return;
        }
        check3Preview.Clear();
        foreach (var item in check3)
        {
            check3Preview.Add(item);
        }
    }

    /// <summary>
    /// Reports every ship cannon as affected by this talent.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }

    /// <summary>
    /// New hand powers may match the next needed value, so the marks are rebuilt.
    /// </summary>
    public void OnCreatedPower(EnergyData energyData)
    {
        RefreshMarks();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
    }

    /// <summary>
    /// A power whose value rises may start or stop matching, so the marks are rebuilt.
    /// </summary>
    public void OnPowerPointUp(PowerController powerController)
    {
        RefreshMarks();
    }

    public void OnPowerPointUpPreview(EnergyDataPreview energyDataPreview)
    {
    }
}
