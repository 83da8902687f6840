/*
 * Shows the full card for a pilot ID: the fixed talent goes under talentBase and the random
 * talents under randomTalentBase. Refresh looks up the pilot and builds the random list from the
 * given IDs, plus null placeholders for slots the save's total level has already opened. It passes
 * both lists to RefreshTalents, then sets the difficulty badge and tooltip from the save record.
 * Clicking any button calls the Init callback with pilotID.
 */
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Random = System.Random;

public class PilotPanel : BasePanel
{
    public TMPro.TextMeshProUGUI pilotTitle;
    public TMPro.TextMeshProUGUI pilotName;
    public TMPro.TextMeshProUGUI pilotDes;
    public TMPro.TextMeshProUGUI pilotRace;
    public GameObject selectFrame;
    public Image head;
    public Image background;
    public Transform talentBase;

    public Transform randomTalentBase;

    public Button selectButton;
    public TMPro.TextMeshProUGUI buttonText;

    public List<TalentSlotAndDes> talentSlots;

    private System.Action<int> onClick;

    public int pilotID;

    public UIAAHideController hideController;
    protected override void Awake()
    {
        base.Awake();
        hideController = GetComponent<UIAAHideController>();
    }
    /// <summary>
    /// pilotID and the callback are stored before Refresh, since OnClick reports pilotID to that
    /// callback.
    /// </summary>
    public void Init(int pilotID,List<int> randomTalentIDs,System.Action<int> callback)
    {
        this.pilotID = pilotID;
        onClick = callback;
        Refresh(pilotID, randomTalentIDs);
    }
    public Sprite race_0;
    public Sprite race_1;
    public Sprite race_2;
    public Sprite race_3;
    private DataPilot dataPilot;

    public GameObject difficultyObj;
    public TMPro.TextMeshProUGUI difficultyText;
    public GameObject difficultyGoldObj;
    public TMPro.TextMeshProUGUI difficultyGoldText;
    public HoverTipsProperty tipsProperty_1;
    public HoverTipsProperty tipsProperty_2;
    public void Refresh(int pilotID,List<int> randomTalentIDs)
    {
        this.pilotID = pilotID;
        gameObject.SetActive(true);

        // Both badges start hidden so a reused panel shows no badge left from a previous pilot.
        difficultyObj.gameObject.SetActive(false);
        difficultyGoldObj.gameObject.SetActive(false);

        dataPilot = DataPilotManager.Instance().GetDataByID(pilotID);

        pilotTitle.text = LeanLocalization.GetTranslationText(dataPilot.PilotTitle);
        pilotName.text = LeanLocalization.GetTranslationText(dataPilot.PilotName);
        pilotDes.text = LeanLocalization.GetTranslationText(dataPilot.PilotDes);
        pilotRace.text = PlayerPilotData.GetRaceText(dataPilot.Race);
        head.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(dataPilot.Sprite);
        switch (dataPilot.Race)
        {
            case (int)Race.Human:
                background.sprite = race_0;
                break;
            case (int)Race.AI:
                background.sprite = race_1;
                break;
            case (int)Race.Animal:
                background.sprite = race_2;
                break;
            case (int)Race.Treant:
                background.sprite = race_3;
                break;
        }

        List<DataTalent> talents = new List<DataTalent>();
        DataTalent talent = DataTalentManager.Instance().GetDataByID(dataPilot.Talent);
        talents.Add(talent);


        List<DataTalent> randomTalents = new List<DataTalent>();
        // This builds one entry per random slot. Slot i takes randomTalentIDs[i] when that exists.
        // Otherwise it gets a null entry only if totalLV has reached randomTalentLimit[i]. Slots
        // past the end of randomTalentLimit get no entry. For example, with RandomSlotNum 2 and no
        // IDs, the list holds zero, one or two nulls depending on how many of the first two limits
        // totalLV has reached.
        for (int i = 0; i < dataPilot.RandomSlotNum; i++)
        {
            if (i < randomTalentIDs.Count)
            {
                DataTalent talent2 = DataTalentManager.Instance().GetDataByID(randomTalentIDs[i]);
                randomTalents.Add(talent2);
            }
            else
            {
                if (i < Define.randomTalentLimit.Length)
                {
                    if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV >= Define.randomTalentLimit[i])
                    {
                        // A null entry stands for a slot that is open but has no talent yet;
                        // RefreshTalents shows it as unlocked.
                        randomTalents.Add(null);
                    }
                }
                
            }
        }
        RefreshTalents(talents,randomTalents);
        buttonText.text = LeanLocalization.GetTranslationText("TalentPanel/Button");


        SaveDataPilot saveDataPilot = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().GetSaveDataPilot(pilotID);
        // The badge follows the same rules as PilotHeadHover. A missing record or a negative value
        // shows none. A value equal to Define.difficultyLimit uses the gold badge and
        // tipsProperty_2, and anything else uses the plain badge and tipsProperty_1.
        if (saveDataPilot == null || saveDataPilot.difficultySucc < 0)
        {
            return;
        }
        
        if (saveDataPilot.difficultySucc == Define.difficultyLimit)
        {
            difficultyGoldObj.gameObject.SetActive(true);
            difficultyGoldText.text = saveDataPilot.difficultySucc.ToString();
            string str = string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyGoldText.text);
            str += "\n" + string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
            tipsProperty_2.SetDes(str);
        }
        else
        {
            difficultyObj.gameObject.SetActive(true);
            difficultyText.text = saveDataPilot.difficultySucc.ToString();
            string str = string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/DifficultyDes"), difficultyText.text);
            str += "\n" + string.Format(LeanLocalization.GetTranslationText("PilotSelectPanel/TimesDes"), saveDataPilot.succTimes);
            tipsProperty_1.SetDes(str);
        }
    }
    public void RefreshTalents(List<DataTalent> talents, List<DataTalent> randomTalents)
    {
        foreach (var item in talentSlots)
        {
            item.gameObject.SetActive(false);
        }
        
        if (talents.Count == 0)
        {
            talentBase.gameObject.SetActive(false);
        }
        else
        {
            talentBase.gameObject.SetActive(true);
        }
        foreach (var item in talents)
        {
            RefreshTalent(item, true, talentBase);
        }
        // The random area hides only when there are no random entries and the pilot has no random
        // slots.
        if (randomTalents.Count == 0 && dataPilot.RandomSlotNum==0)
        {
            randomTalentBase.gameObject.SetActive(false);
        }
        else
        {
            randomTalentBase.gameObject.SetActive(true);
        }
        // num counts how many of the first two level limits totalLV is still below, so it runs
        // from 0 to 2, and randomTalentLimit must have at least two entries. Each slot past the
        // end of randomTalents becomes a locked slot, labelled with limit[0] while num is 2 and
        // with limit[1] otherwise. For example, if totalLV is below both limits, num is 2 and slot
        // 0 reads limit[0]. If totalLV has reached limit[0] only, Refresh added one null, so slot
        // 0 is open and slot 1 reads limit[1].
        int num = 0;
        int totalLV = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV;
        if (totalLV < Define.randomTalentLimit[0])
            num += 1;
        if (totalLV < Define.randomTalentLimit[1])
            num += 1;
        for (int i = 0; i < dataPilot.RandomSlotNum; i++)
        {
            if (i < randomTalents.Count)
                RefreshTalent(randomTalents[i], true, randomTalentBase);
            else
            {
                var talentSlot = RefreshTalent(null, false, randomTalentBase);
                if(num==2)
                    talentSlot.SetUnlockLVDes(Define.randomTalentLimit[0]);
                else
                    talentSlot.SetUnlockLVDes(Define.randomTalentLimit[1]);
                    
                num--;
            }
        }
    }
    /// <summary>
    /// The slot comes from talentSlots through CreateResourcesByLowUse under baseTran. It is
    /// returned so the caller can add an unlock-level label.
    /// </summary>
    public TalentSlotAndDes RefreshTalent(DataTalent dataTalent, bool unlock, Transform baseTran)
    {
        TalentSlotAndDes talentSlotAndDes = UtilsClass.CreateResourcesByLowUse(talentSlots, baseTran, FilePath.talentSlotAndDes);
        
        talentSlotAndDes.Refresh(dataTalent, unlock);

        return talentSlotAndDes;
    }
    /// <summary>
    /// The callback fires for any button name, because btnName is not checked.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (onClick != null)
        {
            onClick(pilotID);
        }
            
    }
}
