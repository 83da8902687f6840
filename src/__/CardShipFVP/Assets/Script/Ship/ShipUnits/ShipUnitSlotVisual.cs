/*
 * Draws one ShipUnitSlot: a background whose colour and material follow the slot's rare, the power
 * number, and load and clear effect objects for each power colour. Init binds the slot and this
 * visual to each other, keeps the scene material alongside an HDR material and subscribes to
 * previewEndPre. Refresh rebinds to another slot, or hides the object when given null. On every
 * frame Update recolours the background, making it glow while a dragged power would pass the
 * slot's visual colour check and otherwise showing the loaded, preview-loaded or empty colour,
 * then rewrites the number, preferring preview power over real power.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;
using UnityEngine.UI;

public class ShipUnitSlotVisual : MonoBehaviour
{
    public ShipUnitSlot slot;
    public TextMeshProUGUI textMesh;
    public SpriteRenderer background;

    Material lit;
    Material hdrLit;

    ShipUnitVisual shipUnitVisual;
    public GameObject loadEffectWhite;
    public GameObject loadEffectBlue;
    public GameObject loadEffectPurple;

    public GameObject clearEffectWhite;
    public GameObject clearEffectBlue;
    public GameObject clearEffectPurple;

    Tween tween;

    /// <summary>
    /// Once set, highlight stays true until SetColor, SetLoadedColor or SetLoadedColorPreview
    /// clears it.
    /// </summary>
    public bool highlight = false;//如果是发射的弹药，并且颜色满足槽的要求，就发光

	public bool off = false;
	/// <summary>
	/// Power value last written to the text, or -1 when the slot was empty, so the string is
	/// rebuilt only when the number changes.
	/// </summary>
	int last;

    public void Init(ShipUnitSlot slot, ShipUnitVisual shipUnitVisual)
    {
        this.slot = slot;
        slot.slotVisual = this;

        // The scene material is kept so that every colour setter except SetColorLight can switch
        // back from the HDR material.
        this.lit = background.material;
        this.hdrLit = Materials.GetMaterial(FilePath.hdrPowerIntensity);

        // SetColor reads slot.rare, so the slot has to be bound before this call.
        SetColor();
        this.shipUnitVisual = shipUnitVisual;

        if (shipUnitVisual.isPlayer)
        {
            background.flipX = true;
        }

        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewEndPre, PreviewEndPre);
    }
    /// <summary>
    /// UpdateSlot reads shipUnitVisual, which only Init sets, so Init must have run before any
    /// Refresh with a slot.
    /// </summary>
    public void Refresh(ShipUnitSlot slot)
    {
        if (slot != null)
        {
            gameObject.SetActive(true);
            this.slot = slot;
            slot.slotVisual = this;
            UpdateSlot();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Drops the slot's preview power and preview empty list, so the following frames show the real
    /// state again.
    /// </summary>
    void PreviewEndPre(ShipUnitController target)
    {
        if (slot!=null)
        {
            slot.powerDataPreview = null;
            slot.emptyDatasPreview.Clear();
        }
    }

    /// <summary>
    /// Kills the running text tween without completing it, then unsubscribes from previewEndPre.
    /// </summary>
    void OnDestroy()
    {
        if(tween!=null)
            tween.Kill(false);

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndPre, PreviewEndPre);
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    public void SetColor()
    {
        background.color = RareColor.GetUnloadSlotColorByRare(slot.rare);
        background.material = lit;
        highlight = false;
    }
    public void SetColorLight()
    {
        background.color = RareColor.GetLoadSlotColorByRare(slot.rare);
        background.material = hdrLit;
    }
    public void SetLoadedColor()
    {
        background.color = RareColor.GetLoadSlotColorByRare(slot.rare);
        // UpdateSlot calls this only when powerData is set; the number colour comes from the power
        // and the background from the tier.
        textMesh.color = RareColor.GetLoadSlotNumColorByRare(slot.powerData);
        background.material = lit;
        highlight = false;
    }
    public void SetLoadedColorPreview()
    {
        background.color = RareColor.GetLoadSlotColorByRare(slot.rare);
        textMesh.color = RareColor.GetLoadSlotNumColorByRare(slot.powerDataPreview);
        background.material = lit;
        highlight = false;
    }

    /// <summary>
    /// None and any unlisted colour fall back to the white effect; this class only ever activates
    /// the effect objects.
    /// </summary>
    public void OnLoad(PowerColor powerColor)
    {
        if(textMesh!=null)
            tween = Singleton<UIManager>.Instance().TextEffectIn(textMesh.gameObject, 4, 0.25f);
        switch (powerColor)
        {
            case PowerColor.White:
                loadEffectWhite.SetActive(true);
                break;
            case PowerColor.Blue:
                loadEffectBlue.SetActive(true);
                break;
            case PowerColor.Purple:
                loadEffectPurple.SetActive(true);
                break;
            case PowerColor.None:
            default:
                loadEffectWhite.SetActive(true);
                break;
        }
    }
    public void OnClear(PowerColor powerColor)
    {
        switch (powerColor)
        {
            case PowerColor.White:
                clearEffectWhite.SetActive(true);
                break;
            case PowerColor.Blue:
                clearEffectBlue.SetActive(true);
                break;
            case PowerColor.Purple:
                clearEffectPurple.SetActive(true);
                break;
            case PowerColor.None:
            default:
                clearEffectWhite.SetActive(true);
                break;
        }
    }
    
    /// <summary>
    /// A preview load animates the number only and shows no effect.
    /// </summary>
    public void OnLoadPreview()
    {
        if (textMesh != null)
            tween = Singleton<UIManager>.Instance().TextEffectIn(textMesh.gameObject, 4, 0.25f);
    }

    private void UpdateSlotText()
    {
        // Preview power takes priority, so a preview shows the predicted number. Example: real
        // power 3 and preview 5 show 5; once the preview data is cleared, last is 5, so 3 differs
        // and gets written.
        if (slot.powerDataPreview != null)
        {
            if (last != slot.powerDataPreview.power)
                textMesh.text = slot.powerDataPreview.power.ToString();
            last = slot.powerDataPreview.power;
        }
        else if (slot.powerData != null)
        {
            if (last != slot.powerData.power)
                textMesh.text = slot.powerData.power.ToString();
            last = slot.powerData.power;
        }
        else
        {
            // Setting -1 forces a rewrite the next time any power appears, including a power of 0.
            last = -1;
            textMesh.text = RareColor.emptyString;
        }
	}

    private void UpdateSlot()
    {
        // A dead ship keeps its last colours, although Update still refreshes the text.
        if (shipUnitVisual.shipUnitController != null && shipUnitVisual.shipUnitController.shipController.isDead)
        {
            return;
        }
        if (off)
            return;
        // Glow is possible only while a power is dragged onto an empty slot of an active unit
        // whose CheckLoadFlag passes and the dragged power carries energyData.
        if (PowerController.draggingPowerController != null
            && slot.powerData == null
            && shipUnitVisual.shipUnitController.CheckLoadFlag() //能加载的旗帜
            && PowerController.draggingPowerController.energyData != null
            && shipUnitVisual.shipUnitController.shipUnitActive
            )
        {
            // Once highlight is set, the check is skipped on later frames; until it passes,
            // LoadCheckColorPowerVisual and its event run every frame.
            if (!highlight && slot.LoadCheckColorPowerVisual(PowerController.draggingPowerController.energyData))
            {
                highlight = true;
                SetColorLight();
            }
            if (slot.powerData != null)
            {
                textMesh.color = RareColor.GetLoadSlotNumColorByRare(slot.powerData);
            }
            else if (slot.powerDataPreview != null)
            {
                textMesh.color = RareColor.GetLoadSlotNumColorByRare(slot.powerDataPreview);
            }
        }
        else
        {
            // Without a qualifying drag, a real power wins over a preview power, and the empty
            // colour also clears highlight for the next drag.
            if (slot.powerData != null)
            {
                SetLoadedColor();
            }
            else if (slot.powerDataPreview != null)
            {
                SetLoadedColorPreview();
            }
            else
                SetColor();
        }
    }

    /// <summary>
    /// Colour is set before the text; off and a dead ship only stop the colour update.
    /// </summary>
    void Update()
    {
        UpdateSlot();
        UpdateSlotText();
    }
}
