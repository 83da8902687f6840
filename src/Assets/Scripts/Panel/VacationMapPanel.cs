/*
 * Lays out and reveals the vacation event buttons on a map. Init and Refresh bind each unfinished
 * event to the button at the same index and pick about half of them to show their real tag. New
 * groups are placed at random spots and revealed with a radar sweep; reloads restore saved
 * positions and tags without the sweep. Positions and shown tags are written back onto each
 * event's group item, so a reload reproduces them. The sweep and the delay animation share
 * sacnTween, which is killed before each new one starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Define;
using DG.Tweening;
using Lean.Localization;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class VacationMapPanel : BasePanel
{
    /// <summary>
    /// buttons is the full pool. showButtons is rebuilt in each Init or Refresh with the unfinished
    /// ones, in event order.
    /// </summary>
    public List<VacationButtonPanel> buttons = new List<VacationButtonPanel>();
    public List<VacationButtonPanel> showButtons = new List<VacationButtonPanel>();
    /// <summary>
    /// Candidate spots in three sections; SetPos reads only locations[0] to locations[2].
    /// </summary>
    public List<VacationMapPanelPos> locations = new List<VacationMapPanelPos>();
    
    public VacationShipPath vacationShipPath;

    /// <summary>
    /// How many buttons reveal a tag drawn from their data: half the unfinished count, rounded
    /// down, plus extraShowEventNum.
    /// </summary>
    private int  showNum;

    public List<GameObject>      infos;
    
    public ScanRotate scan;

    public UIAAHideController rightContent;
    
    public Canvas titleContent;

    private Tween sacnTween;

    protected override void Awake()
    {
        base.Awake();
        titleContent.sortingLayerName = "UI";
    }

    /// <summary>
    /// Event i always uses buttons[i], so the pool needs at least as many buttons as the group has
    /// events. Finished events leave their button hidden. A missing database entry is only logged,
    /// and the button is still initialised with that null data.
    /// </summary>
    public void Init(List<GameObject>  infos, EventGroup eventGroup, bool firstSet)
    {
        this.infos = infos;
        
        foreach (var item in infos)
        {
            item.SetActive(false);
        }
        
        rightContent.gameObject.SetActive(false);

        showButtons.Clear();

        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].gameObject.SetActive(false);
        }
        
        //初始化并显示
        for (int i = 0; i < eventGroup.events.Count; i++)
        {
            if(eventGroup.events[i].finished)
                continue;
            
            DataEncounterEvents dataEncounterEvents = Tool.Database.DataEncounterEventsManager.Instance().GetDataByID(eventGroup.events[i].id);
            if (dataEncounterEvents == null)
            {
                DebugLog.Log(eventGroup.events[i].id);
            }
            buttons[i].GetComponent<VacationButtonPanel>().
                        Init(eventGroup.events[i], dataEncounterEvents);
            showButtons.Add(buttons[i]);
        }
        
        scan.gameObject.SetActive(false);
        
        if(firstSet)
        {
            // Example: 7 unfinished events with extraShowEventNum 1 give showNum 4. Those four
            // show a tag drawn from their data, and the other three show tag value 0.
            showNum = (int)(showButtons.Count / 2f);
            showNum += defineValue.extraShowEventNum;    //额外显示的
            
            //随机范围内取数值
            var random = Utils.UtilsClass.RandomValues(showButtons, showNum);
        
            foreach (var button in showButtons)
            {
                if (random.Contains(button))
                {
                    // button.data selects the DataEncounterEvents overload, which also records the
                    // chosen tag in showID; the int overload records nothing.
                    ShowTag(button, button.data);
                }
                else
                {
                    ShowTag(button, 0);
                }
            }
            
            //获取随机的 摆放坐标
            Singleton<MonoManager>.Instance().StartCoroutine(SetPosAndAni());
        }
        else
        {
            foreach (var button in showButtons)
            {
                //修改
                ShowTag(button, button.eventGroupItem.showID);
            }

            // Saved posIndex values are reused, so there is no shuffle and no save here.
            SetPos(false);
        
            ActiveShowButtons();
        }
    }

    /// <summary>
    /// Same binding as Init, but for a rerolled group. The old buttons fade out through their hide
    /// controllers first, and the layout is always treated as a first set.
    /// </summary>
    public void Refresh(List<GameObject> infos, EventGroup eventGroup)
    {
        this.infos = infos;
        
        foreach (var item in infos)
        {
            item.SetActive(false);
        }
        
        rightContent.Hide();

        showButtons.Clear();

        for (int i = 0; i < buttons.Count; i++)
        {
            // The object is deactivated here at once only when Hide returns 0.
            if (buttons[i].hideController.Hide() == 0)
            {
                buttons[i].gameObject.SetActive(false);
            }
        }
        
        //初始化并显示
        for (int i = 0; i < eventGroup.events.Count; i++)
        {
            if(eventGroup.events[i].finished)
                continue;
            
            var    dataEncounterEvents = Tool.Database.DataEncounterEventsManager.Instance().GetDataByID(eventGroup.events[i].id);
            if (dataEncounterEvents == null)
            {
                DebugLog.Log(eventGroup.events[i].id);
            }
            buttons[i].GetComponent<VacationButtonPanel>().Init(eventGroup.events[i], dataEncounterEvents);
            
            showButtons.Add(buttons[i]);
        }
        
        scan.gameObject.SetActive(false);
        
        showNum = (int)(showButtons.Count / 2f);
        showNum += defineValue.extraShowEventNum;   //额外显示的

        //随机范围内取数值
        var random = Utils.UtilsClass.RandomValues(showButtons, showNum);

        foreach (var button in showButtons)
        {
            if (random.Contains(button))
            {
                ShowTag(button, button.data);
            }
            else
            {
                ShowTag(button, 0);
            }
        }
        
        //获取随机的 摆放坐标
        Singleton<MonoManager>.Instance().StartCoroutine(SetPosAndAni());
    }

    /// <summary>
    /// Waits 0.4 seconds before placing the buttons. It then saves, so the fresh posIndex and
    /// showID values are stored, and starts the sweep.
    /// </summary>
    private IEnumerator SetPosAndAni()
    {
        yield return StaticTool.WaitForSeconds(0.4f);
        SetPos(true);
        
        //存档
        Singleton<SaveManager>.Instance().Save();
        ActiveShowButtonsAni();
    }
    
    private void KillTween()
    {
        if (sacnTween != null)
        {
            // With false, DOTween kills the tween without completing it, so an old animation's
            // pending callbacks cannot act on the new layout.
            sacnTween.Kill(false);
            sacnTween = null;
        }
    }
    
    //关闭扫描条
    private void OnDisable()
    {
        scan.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tweens val from 0 to 360 over 0.6 times scan.time. On every update, each unfinished button
    /// whose localAngle the sweep has passed is shown and the rest are deactivated, so buttons
    /// appear as the scan reaches them. The first reveal registers the panel for controller
    /// selection once, and rightContent opens once val passes 300.
    /// </summary>
    private void ActiveShowButtonsAni()
    {
        KillTween();
        rightContent.Hide();
        scan.gameObject.SetActive(false);
        // Switching off and then on restarts the scan object even if it was already active.
        scan.gameObject.SetActive(true);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "vacation");
        float val = 0;
        bool showContent = false;
        //是否在显示中
        var showed = false;
        sacnTween = DOTween.To(()=>val, 
            (end)=>{val = end;}, 
            360f, 
            0.6f * scan.time).OnUpdate(() =>
            {
                foreach (var button in showButtons)
                {
                    if (button.localAngle <= val && !button.eventGroupItem.finished)
                    {
                        button.hideController.Show();
                        if (!showed)
                        {
                            showed = true;
                            Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
                            Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
                        }
                    }
                    else
                    {
                        button.gameObject.SetActive(false);
                    }
                }

                if (val > 300f && !showContent)
                {
                    showContent = true;
                    rightContent.Show();
                }
            });
    }

    /// <summary>
    /// The tween moves only a throwaway value and serves as a 0.6 second delay. On completion,
    /// finished buttons are hidden, the others are shown, and the panel is registered for selection
    /// without a sweep.
    /// </summary>
    private void ActiveShowButtons()
    {
        KillTween();
        scan.gameObject.SetActive(false);
        float val = 0;
        sacnTween = DOTween.To(() => val, 
            (end) => {val = end;}, 
             1, 
             0.6f).OnComplete(() =>{
                 foreach (var button in showButtons)
                 {
                     if (button.eventGroupItem.finished)
                     {
                         button.hideController.Hide();
                     }
                     else
                     {
                         button.hideController.Show();
                     }
                    
                 }
                 
                 rightContent.Show();
                 Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
                 Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
             });
    }
    
    /// <summary>
    /// On the first set, buttons sorted by ascending Days are spread over the three sections, with
    /// each section's spots shuffled first. The chosen section and spot index are saved on the
    /// group item. Otherwise, the saved indices are read back.
    /// </summary>
    private void SetPos(bool isFirsetSet)
    {
        //重新排序
        if (isFirsetSet)
        {
            showButtons.Sort((b, target) =>
            {
                return b.data.Days.CompareTo(target.data.Days);
            });
            
            //打乱排序
            foreach (var pos in locations)
            {
                pos.Shuffle();
            }
            
            // Example: 7 buttons give baseNum 2, and the remainder of 1 goes to the first section,
            // so the sections take 3, 2 and 2 buttons.
            int baseNum = showButtons.Count / 3;
                
            List<int> showNum = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                showNum.Add(baseNum);
            }

            //剩下
            for (int i = 0; i < showButtons.Count % 3; i++)
            {
                showNum[i]++;
            }

            // Dictionary.Add throws if two picks return the same Transform, so the spots used in a
            // section must be distinct objects.
            Dictionary<Transform, Vector2Int> posInfo = new Dictionary<Transform, Vector2Int>();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < showNum[i]; j++)
                {
                    //获取对应的坐标   打乱的坐标
                    posInfo.Add(locations[i].GetPosByIndex(j), new Vector2Int(i,locations[i].GetIndexByIndex(j)));
                }
            }

            int roll = 0;
            // Entries are paired with the sorted buttons in the dictionary's enumeration order.
            foreach (var point in posInfo)
            {
                showButtons[roll].transform.position = point.Key.transform.position;
                // The z rotation of the spot's parent is the angle that the sweep in
                // ActiveShowButtonsAni compares against.
                showButtons[roll].localAngle = point.Key.transform.parent.localRotation.eulerAngles.z;
                //排序信息给存档
                showButtons[roll].eventGroupItem.SetPosIndex(point.Value);
                roll++;
            }
        }
        else
        {
            foreach (var button in showButtons)
            {
                //正常摆放
                int section = button.eventGroupItem.posIndex.x;
                int index   = button.eventGroupItem.posIndex.y;

                button.transform.position = locations[section].pos[index].transform.position;
                button.localAngle = locations[section].pos[index].transform.parent.localRotation.eulerAngles.z;
            }
        }
    }
    /// <summary>
    /// Picks one tag at random from the event's tags after RemoveEventTypeByShipType filters them.
    /// It stores the tag as showID and turns on the matching infos entry. With no tags left, the
    /// Unknown sprite and infos[0] are used and showID is left as it was. infos needs an entry for
    /// every tag value that can come out.
    /// </summary>
    public void ShowTag(VacationButtonPanel vacationButton, DataEncounterEvents dataEncounterEvents)
    {
        //是否有tag
        if (dataEncounterEvents.Tags.Length == 0)
        {
            vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag(EncounterEventTag.Unknown));
            infos[0 ].gameObject.SetActive(true);
        }
        else
        {
            //去除不能出现的Tag
            List<int>  allowTags = new List<int>();
            foreach (var tag in dataEncounterEvents.Tags)
            {
                allowTags.Add(tag);
            }

            //去除部分tag
            RemoveEventTypeByShipType(allowTags);
            if (allowTags.Count == 0)
            {
                vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag(EncounterEventTag.Unknown));
                infos[0 ].gameObject.SetActive(true);
                return;
            }
            
            var tagIndex = Utils.UtilsClass.RandomRange(0, allowTags.Count);
            vacationButton.eventGroupItem.showID = allowTags[tagIndex];
            
            vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag((EncounterEventTag)allowTags[tagIndex]));
            infos[allowTags[tagIndex]].gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Used for restored tags and for the unrevealed buttons given 0. The same value is also the
    /// infos index.
    /// </summary>
    public void ShowTag(VacationButtonPanel vacationButton, int showID)
    {
        //直接显示
        vacationButton.RefreshTag(EncounterEvent.GetSpriteByTag((EncounterEventTag)showID));
        infos[showID].gameObject.SetActive(true);
    }

    //去除部分事件 
    public void RemoveEventTypeByShipType(List<int> tags)
    {
        var shipType = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipType;
        switch (shipType)
        {
            case ShipType.Shield:
                //不触发保护罩船只获得
                if (tags.Contains(12))
                {
                    tags.Remove(12);
                }
                
                break;
            
            case ShipType.Exchange:
                //不触发商业船获得货物
                if (tags.Contains(9))
                {
                    tags.Remove(9);
                }
                break;
        }
    }
}
