/*
 * Shows an enemy ship's break counter as a UI cell and plays the effects, sounds and tooltips tied
 * to its break state. Awake caches child controls by name. Init must then be called with a
 * BreakSystem: it stores it, hooks hover tooltips, subscribes to the global break events and binds
 * counter changes to the text. The trigger and hurt handlers swap between the normal and broken
 * images and create shock-wave and electric effects on the enemy ship on first use, then reuse
 * them; OnDestroy removes the event listeners.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utils;
using UnityEngine.VFX;
using DG.Tweening;
using Lean.Localization;

public class BreakCell : BasePanel
{
    public BreakSystem breakSystem;

    public GameObject breakEffect;
    public GameObject breakHurtEffect;
    private TextMeshProUGUI textMesh;
    private TextMeshPro hurtMesh;
    /// <summary>
    /// Running break damage summed while breakHurtEffect is active; shown negated in hurtMesh.
    /// </summary>
    private int numTotal;

    protected Image itemImage;
    protected Image itemImageBreak;
    protected Image imageEffect;

    public TextMeshProUGUI breakcounttext;

    private VisualEffect breakElectric;
    private GameObject breakShockWave;
    public SelectableExtension selectableExtension;
    public SelectableExtension selectableExtensionBreak;

    public TextMeshProUGUI breakNoticePreviewText;
    public TextMeshProUGUI breakNoticeText;

    protected override void Awake()
    {
        base.Awake();
        textMesh = GetController<TextMeshProUGUI>("BreakText");
        // Assumes the BreakText object carries its own Canvas component; otherwise GetComponent
        // returns null and this line throws.
        textMesh.GetComponent<Canvas>().sortingLayerName = "UI";
        hurtMesh = GetController<TextMeshPro>("BreakFlow");
        itemImage = GetController<Image>("Image");

        itemImageBreak = GetController<Image>("ImageBreak");
        imageEffect = GetController<Image>("ImageEffect");
        breakNoticePreviewText = GetController<TextMeshProUGUI>("BreakNoticePreviewText");
        breakNoticeText = GetController<TextMeshProUGUI>("BreakNoticeText");
    }

    public void Init(BreakSystem breakSystem)
    {
        // Must run first: it stores the field that RefreshText and the event handlers read.
        Refresh(breakSystem);

        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);

        selectableExtensionBreak.AddPointEnter(OnPointEnter);
        selectableExtensionBreak.AddPointExit(OnPointExit);

        // Trigger and recover are not filtered by ship, so every initialised cell reacts to them;
        // only BreakHurt checks the ship.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.breakTrigger, BreakTrigger);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.breakRecover, BreakRecover);
        Singleton<EventCenter>.Instance().AddEventListener<ShipController,int>(EventName.breakHurt, BreakHurt);

        breakSystem.breakCount.callback += RefreshText;

        RefreshText();
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.breakTrigger, BreakTrigger);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.breakRecover, BreakRecover);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, int>(EventName.breakHurt, BreakHurt);
    }


    public void Refresh(BreakSystem breakSystem)
    {
        this.breakSystem = breakSystem;
        itemImage.gameObject.SetActive(true);
        itemImageBreak.gameObject.SetActive(false);
    }


    /// <summary>
    /// The first hit while the effect is hidden opens a 600 ms window, and later hits inside it add
    /// up. Example: a hit of 3 shows "-3", then a hit of 2 within the window shows "-5".
    /// </summary>
    private async void BreakHurt(ShipController shipController, int offset)
    {
        if (shipController == breakSystem.enemyShipController)
        {
            if (!breakHurtEffect.activeSelf)
            {
                numTotal = offset;
                breakHurtEffect.SetActive(true);
                BreakHurtTextAndImageEffect();
                // Stops any earlier float tween so the position reset below is not overwritten by
                // it.
                hurtMesh.transform.DOKill();
                hurtMesh.transform.localPosition = Vector3.zero;
                hurtMesh.text = (-numTotal).ToString();
                hurtMesh.gameObject.SetActive(true);
                hurtMesh.transform.DOLocalMove(Vector3.down, 1.5f).SetEase(Ease.OutCubic).
                    OnComplete(() => { hurtMesh.gameObject.SetActive(false); });
                // Task.Delay counts real time, so the window stays 600 ms even while BreakTrigger
                // has slowed the time scale.
                await Task.Delay(600);
                // The cell may be destroyed during the await; Unity's == treats a destroyed object
                // as null.
                if (breakHurtEffect != null)
                {
                    breakHurtEffect.SetActive(false);
                }
                // The text empties after 0.6 s, while the move tween keeps the object visible
                // until its 1.5 s end.
                hurtMesh.text = "";
            }
            else
            {
                // Hits inside the window only update the number and do not restart the tween or
                // the delay.
                numTotal += offset;
                hurtMesh.text = (-numTotal).ToString();
            }
        }
    }


    private void BreakTrigger()
    {
        breakEffect.SetActive(true);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Break/Break_3_update", false); // 使用了断裂音效

        // The floating "BREAK!" label is parented to the world-space canvas with its world
        // position kept, then placed on this cell.
        GameObject text = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.breakTextFlow);
        text.transform.SetParent(Singleton<UIManager>.Instance().worldSpaceCanvas.transform, true);
        text.transform.localScale = Vector3.one * 0.2f;
        text.transform.position = transform.position;

        TextMeshPro mesh = text.GetComponent<TextMeshPro>();
        mesh.text = "<shake>BREAK!</shake>";
        mesh.color = Color.white;

        text.transform.DOScale(Vector3.one * 1f, 0.5f).SetEase(Ease.OutSine); //弹出效果
        // The fade starts after the 0.5 s pop-in and ends at 1 s, when the timer tween below
        // destroys the label.
        mesh.DOColor(RareColor.alphaZero, 0.5f).SetDelay(0.5f);

        // A dummy 0→1 tween over 1 s serves only as a timer: each update keeps the label on the
        // cell, and completion destroys it.
        float last = 0f;
        DOTween.To(() => last, (x) => last = x, 1f, 1f).OnUpdate(
            () =>
            {
                text.transform.position = transform.position;
            })
            .OnComplete(() => 
            { 
                Destroy(text.gameObject); 
            });

        itemImage.gameObject.SetActive(false);
        itemImageBreak.gameObject.SetActive(true);
        Singleton<UIManager>.Instance().ImageEffect(itemImage, 4f, 1f);

        BreakActiveTrue();
        BreakShockWave();
        Singleton<UIManager>.Instance().mainCamera.transform.DOShakePosition(
                0.6f, 0.1f, 2, 90, false, true
                );
        
        Singleton<TimeManager>.Instance().SetTimeScale(0.5f, 0.25f, Ease.InCubic);
        
        UtilsClass.PostProcessingChromaticAberration(0.1f, 0.5f);


        // Swaps the preview notice for the active break notice; BreakRecover hides the active one
        // again.
        breakNoticePreviewText.gameObject.SetActive(false);
        breakNoticeText.gameObject.SetActive(true);
    }

    private void BreakRecover()
    {
        breakEffect.SetActive(false);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Break/Recovery", false);

        itemImage.gameObject.SetActive(true);
        itemImageBreak.gameObject.SetActive(false);
        BreakHurtTextAndImageEffect();
        BreakActiveFalse();

        breakNoticeText.gameObject.SetActive(false);

    }

    /// <summary>
    /// Loaded once and parented to the enemy ship. Later triggers only reactivate it.
    /// </summary>
    public void BreakShockWave()
    {
        if (breakShockWave == null)
        {
            breakShockWave = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.breakShockWave);
            breakShockWave.transform.SetParent(breakSystem.enemyShipController.transform, false);
            // Places the wave half a cell to the left of the cell-centre offset.
            breakShockWave.transform.localPosition = Define.cellSizeCenterOffset - new Vector3(Define.halfCell.x, 0, 0);
        }
        breakShockWave.gameObject.SetActive(true);

    }

    /// <summary>
    /// Loaded once. The cast requires the ship data to be EnemyShipData, or the size lookup throws.
    /// </summary>
    public void BreakActiveTrue()
    {
        if (breakElectric == null)
        {
            breakElectric = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.breakElectric).GetComponent<VisualEffect>();
            breakElectric.transform.SetParent(breakSystem.enemyShipController.shipVisual.shipMod.particle.transform, false);
            Vector2Int shipSize = (breakSystem.enemyShipController.shipData as EnemyShipData).shipAsset.Size;
            // Example: ShipCenter (2,1) gives aHalf (-1,0), so BoxCenter becomes (-0.5, 0, 1);
            // ShipCenter (1,1) centres the box at (0, 0, 1).
            Vector2Int aHalf = Vector2Int.one - (breakSystem.enemyShipController.shipData as EnemyShipData).shipAsset.ShipCenter;

            breakElectric.SetVector3("BoxSize", new Vector3(shipSize.x, shipSize.y, 1));
            breakElectric.SetVector3("BoxCenter", new Vector3(aHalf.x * 0.5f, aHalf.y * 0.5f, 1));
        }
        breakElectric.gameObject.SetActive(true);

    }

    /// <summary>
    /// Does nothing if no trigger has created the electric effect yet.
    /// </summary>
    public void BreakActiveFalse()
    {
        if (breakElectric != null)
        {
            breakElectric.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Shared pulse on the counter text and item image, used by the first hurt hit and by recovery.
    /// </summary>
    private void BreakHurtTextAndImageEffect()
    {
        Singleton<UIManager>.Instance().TextEffectIn(textMesh.gameObject, 3f, 0.75f);
        Singleton<UIManager>.Instance().ImageEffect(itemImage, 4f, 1f);
    }


    public virtual void OnPointEnter()
    {
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System,
            panel =>
            {
                // A nonzero count shows the normal tip with the count in its title, e.g. 3 becomes
                // "3". Zero means the ship is broken and shows the break tip.
                if (breakSystem.breakCount.Value != 0)
                {
                    string idTitle = "BreakCell/Normal/TipsTitle";
                    string title = string.Format(LeanLocalization.GetTranslationText(idTitle),
                                                 breakSystem.breakCount.Value.ToString());

                    string idDes = "BreakCell/Normal/TipsDes";
                    string des = LeanLocalization.GetTranslationText(idDes);
                    panel.CreateTip(true, title, des, ShowDir.left, transform);
                }
                else
                {
                    string idTitle = "BreakCell/Break/TipsTitle";
                    string title = LeanLocalization.GetTranslationText(idTitle);

                    string idDes = "BreakCell/Break/TipsDes";
                    string des = LeanLocalization.GetTranslationText(idDes);
                    panel.CreateTip(true, title, des, ShowDir.left, transform);
                }

                // Offsets the tip a quarter unit to the left of the cell, matching the left show
                // direction.
                panel.SetPos(transform.position + Vector3.left * 0.25f);
            }, false);
    }
    public virtual void OnPointExit()
    {
        // Hides the panel without destroying it, so the next hover can show it again.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }


    private void RefreshText()
    {
        // Zero or negative counts leave the text empty rather than showing the number.
        if (breakSystem.breakCount.Value > 0)
        {
            textMesh.text = breakSystem.breakCount.Value.ToString();
        }
        else
        {
            textMesh.text = "";
        }
    }



}
