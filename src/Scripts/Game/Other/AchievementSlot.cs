/*
 * Shows one achievement as an icon and a hover tip. Awake hooks the pointer handlers, and Init
 * later supplies the data they read. Init picks the sprite from the completion state, and a slot
 * given null hides itself.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class AchievementSlot : MonoBehaviour
{
    AchievementData data;
    public SelectableExtension selectableExtension;
    public Image image;

    private void Awake()
    {
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);
    }

    /// <summary>
    /// A null entry deactivates the slot, and the null checks in both pointer handlers then skip
    /// the tips panel.
    /// </summary>
    public void Init(AchievementData data)
    {
        this.data = data;
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }

        if (data.IsDone())
        {
            image.sprite = data.GetSprite();
        }
        else
        {
            image.sprite = data.GetSpriteUnlock();
        }
    }

    private void OnPointEnter()
    {
        if (data == null)
        { return; }
        
        UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, panel =>
        {
            int count = 0;
            int countLimit = 0;
            // Progress is shown only for multi-step achievements. With CountLimit 10 and count 3
            // the tip gets 3 and 10; with CountLimit 1 both stay 0.
            if (data.GetData().CountLimit > 1)
            {
                countLimit = data.GetData().CountLimit;
                count = data.count;
            }
            panel.CreateTipAchievement(data, ShowDir.up, transform, count, countLimit);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        }, false);
    }

    private void OnPointExit()
    {
        if (data == null) return;
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    private void OnDisable()
    {
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
