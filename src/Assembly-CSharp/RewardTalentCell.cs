/*
 * Reward cell for talents. It shows the talent icon and, on hover, opens ItemTipsPanel with a
 * talent tip placed above the cell by default.
 */
using System;
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;

public class RewardTalentCell : RewardBaseCell
{
	public ShowDir showDir = ShowDir.up;

	public override void Refresh(Item item)
	{
		base.Refresh(item);
		// item must be an ItemTalent; otherwise the as-cast yields null and this line throws.
		this.itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconTalent + (item as ItemTalent).dataTalent.Image);
	}

	public override void OnPointEnter()
	{
		base.OnPointEnter();
		Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, delegate(ItemTipsPanel panel)
		{
			// Type 1 selects the random-talent tip style. No target is passed, so the tip does not
			// follow the cell.
			if ((this.item as ItemTalent).dataTalent.Type == 1)
			{
				panel.CreateTipTalent((this.item as ItemTalent).dataTalent, true, this.showDir, null, null);
			}
			else
			{
				panel.CreateTipTalent((this.item as ItemTalent).dataTalent, false, this.showDir, null, null);
			}
			panel.SetPos(this.transform.position, base.GetComponent<RectTransform>(), 1.5f);
		}, false);
	}

	public override void OnPointExit()
	{
		base.OnPointExit();
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
	}

	private void OnDisable()
	{
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
	}

	public void Clear()
	{
		this.item = null;
	}
}
