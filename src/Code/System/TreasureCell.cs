/*
 * One treasure slot on the banner. Init links the cell and its ItemTreasure both ways, picks the
 * icon and greys it when the treasure is inactive. Blink flashes a white copy of the icon laid
 * over it. Pointer enter and exit show and hide the shared item tips panel next to the cell.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 横幅上的宝物格子：悬浮显示宝物提示，宝物触发时闪烁，失效时变灰
/// </summary>
public class TreasureCell : BasePanel
{
    public ItemTreasure itemTreasure;
    public Image itemImage;
    public Image blinkImage;
    public ShowDir showDir = ShowDir.down;
    private ButtonExtension buttonExtension;

    protected override void Awake()
    {
        base.Awake();
        // Hover events come from the ButtonExtension on the icon image, not on the cell root.
        buttonExtension = itemImage.GetComponent<ButtonExtension>();
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
    }

    public void Init(ItemTreasure itemTreasure)
    {
        this.itemTreasure = itemTreasure;
        // Two-way link: the treasure keeps a reference to the cell that shows it.
        itemTreasure.treasureCell = this;
        // A treasure with a skill shows the skill's sprite; otherwise the sprite is loaded from
        // the treasure data's path.
        itemImage.sprite = itemTreasure.skill != null ? itemTreasure.skill.GetSprite() : Singleton<ResourcesManager>.Instance().Load<Sprite>(itemTreasure.dataTreasure.SpritePath);
        itemImage.color = itemTreasure.activeStatus ? Color.white : RareColor.grayWithAlpha;
        blinkImage.sprite = itemImage.sprite;
        // The blink layer carries the same sprite but starts fully transparent, so it stays
        // invisible until Blink runs.
        blinkImage.color = RareColor.alphaZero;
    }

    public void Blink()
    {
        tween?.Kill();
        blinkImage.color = Color.white;
        // Killing the running fade first restarts the flash from full white when blinks arrive
        // less than 0.5 s apart.
        tween = blinkImage.DOColor(RareColor.alphaZero, 0.5f);
    }

    public void OnDisableTreasure(ItemTreasure itemTreasure)
    {
        // Greys the icon; only a later Init can set it back to white.
        itemImage.color = RareColor.grayWithAlpha;
    }

    private void OnPointEnter()
    {
        // The tips panel opens on the System layer and is positioned relative to this cell's
        // RectTransform.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(itemTreasure, showDir, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        }, false);
    }

    private void OnPointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
