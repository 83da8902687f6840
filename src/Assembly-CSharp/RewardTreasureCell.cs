/*
 * Reward cell for treasures. It picks a rarity-based background and effect colour and shows the
 * treasure sprite. On hover it swaps to the hover background and opens an item tip that follows
 * the cell, and it hides the tip on exit or disable.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VFX;

public class RewardTreasureCell : RewardBaseCell
{
	private Sprite normalBackgroundSprite;

	private Sprite hoverBackgroundSprite;

	public Image lightBackground;

	public ShowDir showDir = ShowDir.up;

	protected override void Awake()
	{
		base.Awake();
		this.lightBackground = this.GetController<Image>("LightBackground");
	}

	/// <summary>
	/// Unlike the base version, this does not check whether the object is active or the effect is
	/// missing, and it does not play the auto animation. It stores the tween in tweenVE so
	/// OnDestroy can kill it.
	/// </summary>
	public override void VFXEffectEquipt(float time, string sound = null)
	{
		switch ((this.item as ItemTreasure).dataTreasure.Rare)
		{
		// A Rare value outside 0–2 leaves whatever colour the effect already has.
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

	public override void Refresh(Item item)
	{
		base.Refresh(item);
		// A Rare value outside 0–2 keeps the sprites from the previous item, or null on first use.
		// The item must be an ItemTreasure.
		switch ((item as ItemTreasure).dataTreasure.Rare)
		{
		case 0:
			this.normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white");
			this.hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white_hover");
			break;
		case 1:
			this.normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue");
			this.hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue_hover");
			break;
		case 2:
			this.normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange");
			this.hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange_hover");
			break;
		}
		this.lightBackground.sprite = this.normalBackgroundSprite;
		this.itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>((item as ItemTreasure).dataTreasure.SpritePath);
	}

	public override void OnPointEnter()
	{
		base.OnPointEnter();
		this.lightBackground.sprite = this.hoverBackgroundSprite;
		Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, delegate(ItemTipsPanel panel)
		{
			// Passing this.transform as target makes the panel follow the cell if it moves.
			panel.CreateTip(this.item, this.showDir, this.transform);
			panel.SetPos(this.transform.position, base.GetComponent<RectTransform>(), 1.5f);
		}, false);
	}

	public override void OnPointExit()
	{
		base.OnPointExit();
		this.lightBackground.sprite = this.normalBackgroundSprite;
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
