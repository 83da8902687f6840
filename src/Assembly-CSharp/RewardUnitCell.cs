/*
 * Reward cell for units. It relies on a sibling ItemCell for display and hover, while the base
 * class keeps click handling and the callback.
 */
using System;
using DG.Tweening;
using Tool.Database;
using UnityEngine.VFX;

public class RewardUnitCell : RewardBaseCell
{
	private ItemCell itemCell;

	protected override void Awake()
	{
		base.Awake();
		this.itemCell = base.GetComponent<ItemCell>();
	}

	public override void VFXEffectEquipt(float time, string sound = null)
	{
		// Rarity comes from the unit's data record, and values outside 0–2 keep the previous
		// colour. The tween is kept in tweenVE for OnDestroy.
		switch ((this.item as ItemUnit).unitData.GetData().Rare)
		{
		case 0:
			this.equiptEffectForUI.SetVector4("Color", RareColor.rareColor_0);
			break;
		case 1:
			this.equiptEffectForUI.SetVector4("Color", RareColor.rareColor_1);
			break;
		case 2:
			this.equiptEffectForUI.SetVector4("Color", RareColor.rareColor_2);
			break;
		}
		this.equiptEffectForUI.gameObject.SetActive(true);
		this.tweenVE = DOTween.To(() => time, delegate(float end)
		{
			time = end;
		}, 0f, time).SetEase(Ease.Linear).OnComplete(delegate
		{
			this.equiptEffectForUI.gameObject.SetActive(false);
		});
		if (sound != null)
		{
			Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound, false, null, true);
		}
	}

	public override void Init(Item item, Action callback)
	{
		base.Init(item, callback);
		// Runs after base.Init, so the item is stored and the handlers are wired before ItemCell
		// receives the unit.
		this.itemCell.Init(item as ItemUnit, false, ShowDir.up);
	}

	public override void Refresh(Item item)
	{
		base.Refresh(item);
	}

	public override void OnPointEnter()
	{
		// Hover goes to ItemCell instead of the base outline, with a shorter hover sound.
		this.itemCell.OnPointEnter();
		Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Hover_Short", false, null, true);
	}

	public override void OnPointExit()
	{
		this.itemCell.OnPointExit();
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
