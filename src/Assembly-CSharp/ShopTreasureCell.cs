/*
 * Shop cell for treasure items. Refresh loads the treasure's sprite, hovering shows the shared
 * item tips panel beside the cell, and leaving hides that panel without destroying it.
 */
using UnityEngine;

/// <summary>
/// 商店宝物格子
/// </summary>
public class ShopTreasureCell : ShopBaseCell
{
	public ShowDir showDir = ShowDir.up;

	public override void Refresh(Item item)
	{
		base.Refresh(item);
		if (item != null)
		{
			// The item must be an ItemTreasure, because the sprite path comes from its
			// dataTreasure row.
			this.itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>((item as ItemTreasure).dataTreasure.SpritePath);
		}
	}

	public override void OnPointEnter()
	{
		base.OnPointEnter();
		if (this.item != null)
		{
			Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, delegate(ItemTipsPanel panel)
			{
				panel.CreateTip(this.item, this.showDir, this.transform);
				panel.SetPos(this.transform.position, base.GetComponent<RectTransform>(), 1.5f);
			}, false);
		}
	}

	public override void OnPointExit()
	{
		base.OnPointExit();
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
	}

	/// <summary>
	/// Only drops the item reference, so later hovers show no tip; the sprite already shown stays.
	/// </summary>
	public void Clear()
	{
		this.item = null;
	}
}
