/*
 * Base reward cell. Awake finds the name text, the image and an optional equip effect. Init stores
 * the item, plays a 0.5 s effect, and wires pointer enter, exit and click from the image's
 * ButtonExtension to virtual handlers that subclasses override. A click runs the stored callback
 * and then hides the tips panel.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VFX;

public class RewardBaseCell : BasePanel
{
	public Item item;

	public TextMeshProUGUI textMesh;

	protected Image itemImage;

	protected Image underLightImage;

	protected Action callback;

	protected EventTrigger eventTrigger;

	public ButtonExtension buttonExtension;

	protected VisualEffect equiptEffectForUI;

	private BaseUIAnimAuto animAuto;

	protected override void Awake()
	{
		base.Awake();
		// The equip effect child is optional. This class's VFXEffectEquipt returns early when it
		// is missing.
		Transform transform = base.transform.Find("UI_UnitEquiptDash");
		if (transform != null)
		{
			this.equiptEffectForUI = transform.GetComponent<VisualEffect>();
		}
		this.animAuto = base.GetComponent<BaseUIAnimAuto>();
		this.textMesh = this.GetController<TextMeshProUGUI>("ItemName");
		this.itemImage = this.GetController<Image>("Image");
	}

	public virtual void VFXEffectEquipt(float time, string sound = null)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		if (this.equiptEffectForUI == null)
		{
			return;
		}
		this.equiptEffectForUI.SetVector4("Color", RareColor.rareColor_0);
		this.equiptEffectForUI.gameObject.SetActive(true);
		this.animAuto.showAni = true;
		this.animAuto.Show();
		this.animAuto.showAni = false;
		// The tween only counts the captured time down to zero over time seconds, acting as a
		// timer. Its completion turns the effect off again.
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
		// An EventTrigger is added to the image if none exists. The ButtonExtension lookup has no
		// null check, so the image must carry one.
		if (this.eventTrigger == null)
		{
			this.eventTrigger = this.itemImage.gameObject.GetComponent<EventTrigger>();
			if (this.eventTrigger == null)
			{
				this.eventTrigger = this.itemImage.gameObject.AddComponent<EventTrigger>();
			}
		}
		this.buttonExtension = this.itemImage.GetComponent<ButtonExtension>();
		this.buttonExtension.AddPointEnter(new UnityEngine.Events.UnityAction(this.OnPointEnter));
		this.buttonExtension.AddPointExit(new UnityEngine.Events.UnityAction(this.OnPointExit));
		this.buttonExtension.AddOnClick(new UnityEngine.Events.UnityAction(this.OnPointClick));
		// OnPointClick calls the stored callback only when it is not null.
		this.callback = callback;
	}

	public virtual void Refresh(Item item)
	{
		this.item = item;
	}

	public virtual void OnPointEnter()
	{
		this.itemImage.material = Materials.GetMaterial(FilePath.outlineUI);
		Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Hover_3", false, null, true);
	}

	public virtual void OnPointExit()
	{
		this.itemImage.material = null;
	}

	public virtual void OnPointClick()
	{
		if (this.callback != null)
		{
			this.callback();
		}
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
		Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Item_Click", false, null, true);
	}

	/// <summary>
	/// tweenVE is set by subclasses that keep their effect tween. Kill(false) stops the tween
	/// without running its completion callback.
	/// </summary>
	protected void OnDestroy()
	{
		if (this.tweenVE != null)
		{
			this.tweenVE.Kill(false);
		}
	}

	protected Tween tweenVE;
}
