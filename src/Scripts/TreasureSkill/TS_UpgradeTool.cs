/*
 * When this treasure is added, opens the unit change panel with upgradeLimit. If the wanted
 * process is not yet initialised, it waits until startProcessAfter fires. If an encounter panel is
 * showing, UpgradePanel hangs up its current option, and ToEnd later ends that event.
 */
using MoonFramework;
using UnityEngine.Events;

/// <summary>
/// 升级工具
/// </summary>
public class TS_UpgradeTool : TreasureSkill, IAdd
{
    /// <summary>
    /// Holds the option of an active encounter event that is hung up while the upgrade panel is
    /// open. ToEnd uses it to end the event and then clears it.
    /// </summary>
    private Option option;
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure==itemTreasure)
        {
            if (Singleton<WantedManager>.Instance().wantedProcess.inited==false)
            {
                Singleton<EventCenter>.Instance().AddEventListener(EventName.startProcessAfter,StartProcessAfter);
            }
            else
            {
                UpgradePanel();
            }
            
        }
    }


    void UpgradePanel()
    {
        EncounterEventPanel encounterEventPanel =
            Singleton<UIManager>.Instance().GetPanel<EncounterEventPanel>(FilePath.encounterEventPanel);

        if (encounterEventPanel != null)
        {
            if (encounterEventPanel.gameObject.activeInHierarchy)
            {
                // The current option is captured only when the encounter panel is active in the
                // hierarchy.
                option = encounterEventPanel.encounterEvent.currentOption;
                
                if (option!=null)
                {
                    option.isHangUp = true;
                }
            }
        }

        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel,UI_Layer.Middle, delegate(ChangeUnitPanel panel)
        {
            panel.Init(Change,ToEnd,null,ItemTreasure.FormatDescription(dataTreasure),Define.defineValue.upgradeLimit,false);
        },false);
    }

    void StartProcessAfter()
    {
        UpgradePanel();
        // The listener removes itself after one call, so a deferred add opens the panel only once.
        // RemoveListener also removes it, which covers a skill removed before the event fires.
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter,StartProcessAfter);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter,StartProcessAfter);
    }

    private void ToEnd()
    {
        if (option!=null)
        {
            EncounterEvent.EventOver();
            option = null;
        }
        
    }
    
    private UnitData Change(UnitData unitData)
    {
        // Works on a clone, so the unit data passed in is not the one levelled. Returns null when
        // LvUp reports false.
        UnitData result = UnitData.Clone(unitData);
        if (!result.LvUp())
        {
            return null;
        }
        
        return result;
    }

    
}
