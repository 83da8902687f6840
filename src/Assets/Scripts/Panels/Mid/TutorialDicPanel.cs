/*
 * Lists tutorials as slots. Show maps every DataTutorial to its RelyTutorialPath and collects the
 * panel names of finished tutorials from the current save. Each tutorial whose path is among those
 * names gets a clickable slot, and blank locked slots make up the difference in counts. Show then
 * clicks the slot matching the tutorial passed to Init, or the first slot, which runs
 * RefreshDesPart to load that tutorial's description prefab under desPartBase. Hide clears the
 * Init choice, so the next Show defaults to the first slot.
 */
using System.Collections.Generic;
using TMPro;
using Tool;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

public class TutorialDicPanel : BasePanel
{
    private VerticalLayoutGroup slotBase;
    private List<TutorialSlot> slotList = new List<TutorialSlot>();
    private SaveData saveData;
    public Transform desPartBase;
    private GameObject desPart;
    private TutorialSlot currentSlot;
    private Dictionary<DataTutorial, string> tutorialDics = new Dictionary<DataTutorial, string>();
    private DataTutorial dataTutorial;
    public ScrollRectAutoScrollPro scrollRect;
    private List<string> tutorialPanelList = new List<string>();

    public void Init(DataTutorial dataTutorial)
    {
        this.dataTutorial = dataTutorial;
    }

    protected override void Awake()
    {
        base.Awake();
        slotBase = GetController<VerticalLayoutGroup>("SlotBase");
    }

    public override void Hide()
    {
        base.Hide();
        dataTutorial = null;
    }

    public override void Show()
    {
        base.Show();
        saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        if (saveData == null)
        {
            // Without a current save the panel closes immediately and no slots are built.
            Hide();
            return;
        }
        tutorialDics.Clear();

        foreach (var data in DataTutorialManager.Instance().GetDataList())
        {
            // Add throws if the data list holds the same DataTutorial twice.
            tutorialDics.Add(data, data.RelyTutorialPath);
        }
        foreach (TutorialSlot slot in slotList)
        {
            // Slots from the previous Show are hidden before new ones are requested from
            // CreateResourcesByLowUse.
            slot.gameObject.SetActive(false);
        }

        tutorialPanelList.Clear();
        // 添加已开放的教程
        foreach (Tutorial tutorial in saveData.tutorials)
        {
            if (!tutorial.isOver)
            {
                continue;
            }
            tutorialPanelList.Add(tutorial.panelName);
        }

        foreach (KeyValuePair<DataTutorial, string> pair in tutorialDics)
        {
            if (tutorialPanelList.Contains(pair.Value))
            {
                TutorialSlot slot = UtilsClass.CreateResourcesByLowUse(slotList, slotBase.transform, FilePath.tutorialSlot);
                slot.Init(pair.Key, RefreshDesPart);
            }
        }
        // 加载未开放内容
        int addEmptySlot = tutorialDics.Count - tutorialPanelList.Count;
        for (int i = 0; i < addEmptySlot; i++)
        {
            TutorialSlot slot = UtilsClass.CreateResourcesByLowUse(slotList, slotBase.transform, FilePath.tutorialSlot);
            slot.Init(null, null);
        }

        if (dataTutorial == null)
        {
            // With no slots, nothing is clicked and currentSlot keeps its earlier value.
            if (slotList.Count > 0)
            {
                slotList[0].Click();
                // Click has already set currentSlot through RefreshDesPart when the slot has data;
                // this also covers a slot whose click returned early.
                currentSlot = slotList[0];
            }
        }
        else
        {
            foreach (TutorialSlot slot in slotList)
            {
                if (slot.data == dataTutorial)
                {
                    slot.Click();
                    currentSlot = slot;
                    break;
                }
            }
        }
        // Reselecting currentSlot for UI navigation is deferred one frame through a coroutine run
        // on MonoManager.
        Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(currentSlot.gameObject));
    }

    public void InvokeSelect()
    {
        // SelectCheck runs 0.2 seconds later, invoked by name, and scrolls the list to
        // currentSlot.
        Invoke("SelectCheck", 0.2f);
    }

    public void SelectCheck()
    {
        foreach (TutorialSlot slot in slotList)
        {
            if (slot == currentSlot)
            {
                scrollRect.ScrollToTarget(slot.gameObject);
                return;
            }
        }
    }

    private void RefreshDesPart(TutorialSlot target)
    {
        // Clicking the current slot again does nothing, so its description is not reloaded.
        if (target == currentSlot)
        {
            return;
        }
        if (desPart != null)
        {
            // The previous description is destroyed first, so only one stays under desPartBase.
            Destroy(desPart);
        }
        foreach (TutorialSlot slot in slotList)
        {
            if (slot == target)
            {
                slot.selected.SetActive(true);
            }
            else
            {
                slot.selected.SetActive(false);
            }
        }
        // The prefab path is FilePath.tutorial_dic_ followed by the tutorial's DesPath, loaded
        // through the no-cache call.
        desPart = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>(FilePath.tutorial_dic_ + target.data.DesPath);
        desPart.transform.SetParent(desPartBase, false);
        desPart.transform.localScale = Vector3.one;
        currentSlot = target;
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            Close();
        }
    }

    public void Close()
    {
        // The LoadPanel runs the hide and asset unload from its own callback instead of this panel
        // doing it directly.
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                Hide();
                Resources.UnloadUnusedAssets();
            });
        });
    }
}
