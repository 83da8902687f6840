/*
 * Builds and places a floating tooltip panel made of one or more ItemTips children. A CreateTip
 * variant loads a tip prefab, parents it under the panel and records it in tipsList, and SetPos
 * stores the anchor. Show resets the panel and starts the Limit coroutine, which waits for the
 * VerticalLayoutGroup to lay out and then moves the panel beside targetPos. When UIAreaLimit
 * returns true and the anchor ends up inside the panel, an up-facing panel flips to down. With a
 * target transform, Update keeps the panel at a fixed offset from it, and Hide destroys every tip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ItemTipsPanel : BasePanel, IHideIgnore
{
	/// <summary>
	/// Side of the anchor the panel opens on. Every creator sets it, SetPos, RectLocalOffset and
	/// Limit read it, and Limit may switch it from up to down.
	/// </summary>
	public ShowDir showDir;

	/// <summary>
	/// Anchor point stored by SetPos. Limit reads it only after its two frame waits and also treats
	/// it as a screen point.
	/// </summary>
	private Vector3 targetPos;

	/// <summary>
	/// Every tip created since the last Clear. Limit sums their offsets and Hide destroys them.
	/// </summary>
	public List<ItemTips> tipsList = new List<ItemTips>();

	public bool keyWord = true;

	/// <summary>
	/// Fixed position (2000, 0, 0) where OnShow parks the panel until Limit moves it beside
	/// targetPos.
	/// </summary>
	private Vector3 ori = new Vector3(2000f, 0f, 0f);
	/// <summary>
	/// Gap from the anchor, worked out by SetPos from the anchor rect. RectLocalOffset adds it or
	/// subtracts it depending on direction.
	/// </summary>
	private Vector3 offsetVector;

	private RectTransform rect;

	public VerticalLayoutGroup vertical;

	/// <summary>
	/// Panel position minus the target position captured by Limit. Update reapplies it while
	/// following.
	/// </summary>
	private Vector3 relatedPos;

	/// <summary>
	/// True only after Limit has placed the panel with a non-null target. OnShow and Hide clear it.
	/// </summary>
	private bool follow;

	public Transform target;

	protected override void Awake()
	{
		this.rect = base.GetComponent<RectTransform>();
		this.vertical = base.GetComponent<VerticalLayoutGroup>();
	}

	public override void Show()
	{
		base.Show();
		this.OnShow();
	}

	public void OnShow()
	{
		// Size, position and following are reset so the previous placement does not carry over
		// into this one.
		this.rect.sizeDelta = Vector2.zero;
		base.transform.position = this.ori;
		this.follow = false;
		// The coroutine runs up to its first yield right here, so showDir, target and tipsList are
		// read at this point. targetPos is read only after the frame waits.
		base.StartCoroutine(this.Limit());
	}

	public override void Hide()
	{
		// Following is switched off before the tips are destroyed, so Update stops moving the
		// panel.
		this.follow = false;
		this.Clear();
		base.Hide();
	}

	public void Clear()
	{
		if (this.tipsList.Count > 0)
		{
            foreach (ItemTips itemTips in this.tipsList)
			{
				// DestroyImmediate removes each tip at once rather than at frame end. The list is
				// emptied after the loop, because changing it while enumerating would throw.
				UnityEngine.Object.DestroyImmediate(itemTips.gameObject);
			}
			this.tipsList.Clear();
		}
	}

	/// <summary>
	/// Loads the standard tip prefab through ResourcesManager and parents it without keeping world
	/// position, so it sits in the layout at unit scale. It then records the tip in tipsList. The
	/// other Create helpers do the same with their own prefab paths.
	/// </summary>
	private ItemTips CreateTip()
	{
		ItemTips component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTips).GetComponent<ItemTips>();
		component.transform.SetParent(base.transform, false);
		component.transform.localScale = Vector3.one;
		this.tipsList.Add(component);
		return component;
	}

	private ItemTips CreateTipCommon()
	{
		ItemTips component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTipsCommon).GetComponent<ItemTips>();
		component.transform.SetParent(base.transform, false);
		component.transform.localScale = Vector3.one;
		this.tipsList.Add(component);
		return component;
	}

	private ItemTips CreateTalentTips()
	{
		ItemTips component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTipsTalent).GetComponent<ItemTips>();
		component.transform.SetParent(base.transform, false);
		component.transform.localScale = Vector3.one;
		this.tipsList.Add(component);
		return component;
	}

	private ItemTips CreateTalentRandomTips()
	{
		ItemTips component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTipsTalentRandom).GetComponent<ItemTips>();
		component.transform.SetParent(base.transform, false);
		component.transform.localScale = Vector3.one;
		this.tipsList.Add(component);
		return component;
	}

	private ItemTips CreateAchievementTips()
	{
		ItemTips component = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTipsAchievement).GetComponent<ItemTips>();
		component.transform.SetParent(base.transform, false);
		component.transform.localScale = Vector3.one;
		this.tipsList.Add(component);
		return component;
	}

	/// <summary>
	/// Makes one standard tip per item, and the layout group stacks them. An empty list only clears
	/// the shared keyword list and sets showDir and target.
	/// </summary>
	public void CreateTips(List<Item> items, ShowDir showDir = ShowDir.left, Transform target = null)
	{
		// KeyWord.dataKeyWords is static and shared. Every creator except CreateTipAchievement
		// empties it first, and each call appends to tipsList rather than replacing it.
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
        foreach (Item item in items)
		{
			this.CreateTip().Refresh(item, showDir, this.keyWord);
		}
	}

	public void CreateTip(Item item, ShowDir showDir = ShowDir.left, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTip().Refresh(item, showDir, this.keyWord);
	}

	public void CreateTip(DataTreasure dataTreasure, ShowDir showDir = ShowDir.right, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTip().Refresh(dataTreasure, showDir, this.keyWord);
	}

	public void CreateTip(UnitData unitData, ShowDir showDir = ShowDir.right, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTip().Refresh(unitData, showDir, this.keyWord);
	}

	public void CreateTip(DataShipUnit dataShipUnit, ShowDir showDir = ShowDir.right, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTip().Refresh(dataShipUnit, showDir, this.keyWord);
	}

	public void CreateTip(string tipName, string tipDes, ShowDir showDir = ShowDir.left, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTipCommon().Refresh(tipName, tipDes);
	}

	public void CreateTip(bool tranlasted, string tipName, string tipDes, ShowDir showDir = ShowDir.left, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTipCommon().Refresh(tranlasted, tipName, tipDes);
	}

	public void CreateTip(TextMeshProUGUI text, ShowDir showDir = ShowDir.left, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTipCommon().Refresh(text, showDir);
	}

	public void CreateTip(string rawDes, ShowDir showDir = ShowDir.left, Transform target = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTipCommon().Refresh(rawDes, showDir);
	}

	public void CreateTipOnlyKeyWord(ShowDir showDir, Transform target = null, params DataKeyWord[] datas)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		this.CreateTipCommon().RefreshKeyWord(showDir, datas);
	}

	/// <summary>
	/// When random is true, this uses the random-talent prefab tinted (229, 244, 255); otherwise it
	/// uses the talent prefab tinted (255, 240, 229). Both tints are on GetColor255's 0–255 scale.
	/// </summary>
	public void CreateTipTalent(DataTalent dataTalent, bool random, ShowDir showDir = ShowDir.left, Transform target = null, string extraDesc = null)
	{
		KeyWord.dataKeyWords.Clear();
		this.showDir = showDir;
		this.target = target;
		if (random)
		{
			this.CreateTalentRandomTips().RefreshTalent(dataTalent, UtilsClass.GetColor255(229f, 244f, 255f, 255f), showDir, this.keyWord, extraDesc);
			return;
		}
		this.CreateTalentTips().RefreshTalent(dataTalent, UtilsClass.GetColor255(255f, 240f, 229f, 255f), showDir, this.keyWord, extraDesc);
	}

	/// <summary>
	/// Sets direction and target but keeps the current KeyWord.dataKeyWords. cur and max go
	/// straight to the tip.
	/// </summary>
	public void CreateTipAchievement(AchievementData achievementData, ShowDir showDir = ShowDir.up, Transform target = null, int cur = 0, int max = 0)
	{
		this.showDir = showDir;
		this.target = target;
		this.CreateAchievementTips().RefreshAchievement(achievementData, showDir, cur, max);
	}

	public IEnumerator Limit()
	{
		// pre is the target position at coroutine start, or zero when there is no target.
		// relatedPos is measured against it.
		Vector3 pre = Vector3.zero;
		if (this.target != null)
		{
			pre = this.target.position;
		}
		Vector3 offsetTotal = Vector3.zero;
        // Each tip adjusts itself for showDir and reports an offset. The summed offsets are added
        // after placement, or subtracted when the panel flips to down.
        foreach (ItemTips itemTips in this.tipsList)
		{
			itemTips.Limit(this.showDir);
			offsetTotal += itemTips.offset;
		}
        // Switching the layout group off for a frame and back on makes it lay out the children
        // again. Placement then waits one more end-of-frame, so rect.sizeDelta includes all tips
        // when RectLocalOffset reads it.
        this.vertical.enabled = false;
		yield return StaticTool.waitForEndOfFrame;
		this.vertical.enabled = true;
		yield return StaticTool.waitForEndOfFrame;
		base.transform.position = this.targetPos;
		this.RectLocalOffset();
		// Setting the world position can leave a non-zero local z, so z is zeroed while x and y
		// are kept.
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 0f);
		this.rect.localPosition += offsetTotal;
		if (this.target != null)
		{
			this.relatedPos = base.transform.position - pre;
			this.follow = true;
		}
		// Only when UIAreaLimit returns true does Limit check whether the anchor lies inside the
		// panel, reading targetPos as a screen point with no camera. When it returns false,
		// reverseArrangement is left as it was.
		if (Singleton<UIManager>.Instance().UIAreaLimit(this))
		{
			Vector2 vector;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(this.rect, this.targetPos, null, out vector);
			// An up-facing panel that covers its anchor is placed below it instead. The layout
			// order is reversed and the tip offsets are subtracted instead of added.
			if (this.rect.rect.Contains(vector) && this.showDir == ShowDir.up)
			{
				this.showDir = ShowDir.down;
				base.transform.position = this.targetPos;
				this.relatedPos = base.transform.position - pre;
				this.RectLocalOffset();
				if (!this.vertical.reverseArrangement)
				{
					this.vertical.reverseArrangement = true;
					LayoutRebuilder.ForceRebuildLayoutImmediate(this.rect);
				}
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 0f);
				this.rect.localPosition -= offsetTotal;
				if (this.target != null)
				{
					this.relatedPos = base.transform.position - pre;
					this.follow = true;
				}
			}
			else if (this.vertical.reverseArrangement)
			{
				// A clamped placement that is not flipped restores normal order, so a panel
				// flipped earlier does not stay reversed.
				this.vertical.reverseArrangement = false;
				LayoutRebuilder.ForceRebuildLayoutImmediate(this.rect);
			}
		}
		yield break;
	}

	/// <summary>
	/// Moves the panel off the anchor by offsetVector plus half its own size along showDir,
	/// subtracting for left and down. For example, up with offsetVector (0, 60, 0) and sizeDelta
	/// (300, 200) adds (0, 160, 0).
	/// </summary>
	private void RectLocalOffset()
	{
		switch (this.showDir)
		{
		case ShowDir.left:
			this.rect.localPosition -= this.offsetVector + new Vector3(this.rect.sizeDelta.x / 2f, 0f, 0f);
			break;
		case ShowDir.right:
			this.rect.localPosition += this.offsetVector + new Vector3(this.rect.sizeDelta.x / 2f, 0f, 0f);
			break;
		case ShowDir.up:
			this.rect.localPosition += this.offsetVector + new Vector3(0f, this.rect.sizeDelta.y / 2f, 0f);
			break;
		case ShowDir.down:
			this.rect.localPosition -= this.offsetVector + new Vector3(0f, this.rect.sizeDelta.y / 2f, 0f);
			break;
		}
	}

	/// <summary>
	/// Unity's Vector3 inequality is approximate, so tiny drift does not move the panel. When the
	/// target has moved, the panel is put back at the stored offset and limited to the UI area
	/// again.
	/// </summary>
	private void Update()
	{
		if (this.follow && this.target != null && base.transform.position - this.target.position != this.relatedPos)
		{
			base.transform.position = this.target.position + this.relatedPos;
			Singleton<UIManager>.Instance().UIAreaLimit(this);
		}
	}

	/// <summary>
	/// Reads this.showDir, so it must be called after the creator that sets the direction. For
	/// example, up with a 120×90 rect and scale 1.5 gives (0, 60, 0). Left and right both give a
	/// positive x, and RectLocalOffset applies the sign.
	/// </summary>
	public void SetPos(Vector3 targetPos, RectTransform rect = null, float rectIntervalScale = 1.5f)
	{
		this.targetPos = targetPos;
		if (rect != null)
		{
			switch (this.showDir)
			{
			case ShowDir.left:
				this.offsetVector = new Vector3(rect.sizeDelta.x / rectIntervalScale, 0f, 0f);
				return;
			case ShowDir.right:
				this.offsetVector = new Vector3(rect.sizeDelta.x / rectIntervalScale, 0f, 0f);
				return;
			case ShowDir.up:
				this.offsetVector = new Vector3(0f, rect.sizeDelta.y / rectIntervalScale, 0f);
				return;
			case ShowDir.down:
				this.offsetVector = new Vector3(0f, rect.sizeDelta.y / rectIntervalScale, 0f);
				return;
			default:
				return;
			}
		}
		else
		{
			// Without an anchor rect, the panel is offset only by half its own size.
			this.offsetVector = Vector3.zero;
		}
	}
}
