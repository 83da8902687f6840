/*
 * Drives the battle HUD: a round counter read every frame from BattleManager, the end-turn button,
 * the core area and a pool of core info entries. Ending a turn goes through an endTurnClick event
 * that carries a mutable flag, so listeners can veto it before BattleManager.EndTurn runs. Core
 * info entries are reused when hidden. ImageEffect spawns a throwaway image on the core that
 * grows, fades and then destroys itself.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗界面：回合数、结束回合、核心、战斗事件
/// </summary>
public class BattlePanel : BasePanel
{
    public TextMeshProUGUI round;
    public ButtonExtension endTurnButton;
    public GameObject core;
    public BattleEventPanel eventPanel;
    public Transform coreInfoContent;
    /// <summary>
    /// Pool of info entries under coreInfoContent; a hidden one is reused before a new one is
    /// loaded.
    /// </summary>
    private List<BasePanel> coreInfos = new List<BasePanel>();

    protected override void Awake()
    {
        base.Awake();
        // These lookups run after base.Awake and replace whatever was assigned to the same public
        // fields.
        round = GetController<TextMeshProUGUI>("Round");
        endTurnButton = GetController<ButtonExtension>("EndTurnButton");
        core = transform.Find("BattleCore").gameObject;
    }

    public override void Show()
    {
        base.Show();
        //每场战斗开始时核心显示（新手教程会在第一场战斗中隐藏它）
        core.SetActive(true);
        eventPanel.gameObject.SetActive(false);
    }

    private void Update()
    {
        // The label is rewritten every frame, so it always matches BattleManager.round without
        // needing a round event.
        round.text = Singleton<BattleManager>.Instance().round.ToString();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "EndTurnButton")
        {
            //监听者（如Tutorial_UseUnit）可以拦下结束回合
            DynamicValue<bool> check = new DynamicValue<bool>(true);
            // The flag starts true, and the turn ends only if no listener has set it to false by
            // the time EventTrigger returns.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.endTurnClick, check);
            if (check.Value)
            {
                Singleton<BattleManager>.Instance().EndTurn();
            }
        }
    }

    /// <summary>
    /// 核心信息，content为已翻译的文字
    /// </summary>
    public void CreateBattleCoreInfo(string content)
    {
        // A hidden entry counts as free; calling Hide on an entry is how it goes back to the pool.
        BasePanel info = coreInfos.Find(item => !item.gameObject.activeSelf);
        if (info == null)
        {
            info = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.coreInfo, coreInfoContent).GetComponent<BasePanel>();
            // Scale is reset to one after the prefab is parented into the content.
            info.transform.localScale = Vector3.one;
            coreInfos.Add(info);
        }
        info.GetComponentInChildren<TextMeshProUGUI>().text = content;
        info.Show();
    }

    /// <summary>
    /// 在核心处放大淡出图片
    /// </summary>
    public void ImageEffect(Sprite sprite)
    {
        Image effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.imageEffect, core.transform).GetComponent<Image>();
        effect.sprite = sprite;
        effect.transform.localScale = Vector3.one;
        effect.DOColor(new Color(1, 1, 1, 0), 0.5f);
        // After 0.5 s the image is fully transparent at double size and is destroyed; each call
        // creates a new object.
        effect.transform.DOScale(Vector3.one * 2, 0.5f).OnComplete(() => Destroy(effect.gameObject));
    }
}
