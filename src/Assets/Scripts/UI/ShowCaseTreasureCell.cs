/*
 * Display-only treasure cell for the collection view. Refresh loads the treasure sprite and tints
 * it white or black by unlock state. Hovering the image shows the shared item tips panel, but only
 * for unlocked treasures.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 展示用宝物格子：加在宝物格子（UI/Item/ItemTreasureCell）上，只显示和悬浮提示，未解锁时变黑
/// </summary>
public class ShowCaseTreasureCell : BasePanel
{
    public ShowDir showDir = ShowDir.right;
    private DataTreasure dataTreasure;
    private bool unlock;
    private Image itemImage;

    protected override void Awake()
    {
        base.Awake();
        itemImage = GetController<Image>("Image");
        // The hover callbacks are hooked on the image's ButtonExtension, so the Image child needs
        // that component.
        ButtonExtension buttonExtension = itemImage.GetComponent<ButtonExtension>();
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
    }

    public void Refresh(DataTreasure dataTreasure, bool unlock)
    {
        this.dataTreasure = dataTreasure;
        this.unlock = unlock;
        itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(dataTreasure.SpritePath);
        // Image color multiplies the sprite, so black turns a locked treasure into a dark
        // silhouette.
        itemImage.color = unlock ? Color.white : Color.black;
    }

    private void OnPointEnter()
    {
        if (!unlock)
        {
            return;
        }
        // The tip is built from the DataTreasure row itself, not from an Item as in
        // ShopTreasureCell.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(dataTreasure, showDir, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        }, false);
    }

    private void OnPointExit()
    {
        // Exit hides the panel without the unlock check, so it also runs for locked cells.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
