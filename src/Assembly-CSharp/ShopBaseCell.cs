/*
 * Base shop slot. Awake resolves its controls and the equip effect, and wires the image's
 * ButtonExtension to virtual pointer handlers once. Refresh switches between showing an item and
 * an empty "lack" state. SoldOut turns a bought or stolen slot inactive and shows the matching
 * localized text.
 */
using System;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VFX;

public class ShopBaseCell : BasePanel
{
	public Item item;

	public TextMeshProUGUI textMesh;

	public TextMeshProUGUI price;

	protected Image itemImage;

	protected Image underLightImage;

	protected Action callback;

	protected EventTrigger eventTrigger;

	public ButtonExtension buttonExtension;

	protected VisualEffect equiptEffectForUI;

	private BaseUIAnimAuto animAuto;

	public CanvasGroup itemContent;

	public Image background;

	protected override void Awake()
	{
		base.Awake();
		// The equip effect child is required here, because Find returning null would make this
		// line throw.
		this.equiptEffectForUI = base.transform.Find("UI_UnitEquiptDash").GetComponent<VisualEffect>();
		this.animAuto = base.GetComponent<BaseUIAnimAuto>();
		this.textMesh = this.GetController<TextMeshProUGUI>("ItemName");
		this.itemImage = this.GetController<Image>("Image");
		if (this.eventTrigger == null)
		{
			this.eventTrigger = this.itemImage.gameObject.GetComponent<EventTrigger>();
			if (this.eventTrigger == null)
			{
				this.eventTrigger = this.itemImage.gameObject.AddComponent<EventTrigger>();
			}
		}
		// Handlers are registered once in Awake, so Init only sets the item, plays the effect and
		// stores the callback.
		this.buttonExtension = this.itemImage.GetComponent<ButtonExtension>();
		this.buttonExtension.AddPointEnter(new UnityEngine.Events.UnityAction(this.OnPointEnter));
		this.buttonExtension.AddPointExit(new UnityEngine.Events.UnityAction(this.OnPointExit));
		this.buttonExtension.AddOnClick(new UnityEngine.Events.UnityAction(this.OnPointClick));
	}

	public void BackgroundEffect()
	{
		Singleton<UIManager>.Instance().ImageEffect(this.background, 1.2f, 0.5f);
	}

	public virtual void VFXEffectEquipt(float time, string sound = null)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		this.equiptEffectForUI.SetVector4("Color", RareColor.rareColor_0);
		this.equiptEffectForUI.gameObject.SetActive(true);
		this.animAuto.showAni = true;
		this.animAuto.Show();
		this.animAuto.showAni = false;
		DOTween.To(() => time, delegate(float end)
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

	public virtual void Init(Item item, Action callback)
	{
		this.Refresh(item);
		this.VFXEffectEquipt(0.5f, null);
		this.callback = callback;
	}

	public virtual void Refresh(Item item)
	{
		this.item = item;
		// A null item shows the localized lack text in the sold colour, hides the content and
		// disables the button. A real item re-enables both but leaves the price text unchanged.
		if (item == null)
		{
			this.itemContent.gameObject.SetActive(false);
			this.buttonExtension.interactable = false;
			this.price.text = LeanLocalization.GetTranslationText("ShopPanel/Lack", null, true);
			this.price.color = ShopPrice.soldAndLackColor;
			return;
		}
		this.itemContent.gameObject.SetActive(true);
		this.buttonExtension.interactable = true;
	}

	public void SoldOut(ShopPrice shopPrice)
	{
		this.item = null;
		this.buttonExtension.interactable = false;
		// The stolen text is used only for a steal price that was not free; every other case shows
		// the sold text.
		if (shopPrice is ShopPrice_Steal && !shopPrice.free)
		{
			this.price.text = LeanLocalization.GetTranslationText("ShopPanel/Stealed", null, true);
		}
		else
		{
			this.price.text = LeanLocalization.GetTranslationText("ShopPanel/Sold", null, true);
		}
		this.price.color = ShopPrice.soldAndLackColor;
		this.itemContent.gameObject.SetActive(false);
		// Calling OnPointExit clears any hover outline left on the image.
		this.OnPointExit();
	}

	public virtual void OnPointEnter()
	{
		this.itemImage.material = Materials.GetMaterial(FilePath.outlineUI);
	}

	public virtual void OnPointExit()
	{
		this.itemImage.material = null;
	}

	/// <summary>
	/// Also hides the shared tips panel, so a tip opened from this cell does not stay open after
	/// the cell is disabled.
	/// </summary>
	protected virtual void OnDisable()
	{
		this.itemImage.material = null;
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
	}

	public virtual void OnPointClick()
	{
		if (this.callback != null)
		{
			this.callback();
		}
		// Unlike RewardBaseCell, a click here does not hide the tips panel.
		Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Item_Click", false, null, true);
	}
}
