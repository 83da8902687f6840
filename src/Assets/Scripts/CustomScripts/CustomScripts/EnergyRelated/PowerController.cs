/*
 * A UI token that shows one EnergyData as a power number and a color, and lets the player drag it
 * with mouse, keyboard, touch or gamepad onto a ship cell to load it. InitController binds the
 * data and subscribes to EventCenter events; Clear and ClearEnd undo that, so an instance can be
 * deactivated and reused for other data. The static dragStatus and draggingPowerController are
 * shared by every instance, so at most one token is dragged at a time. DOTween moves carry the
 * token back to its PowerPositionHolder and chase the holder again if it moved during the tween.
 * The destroy paths fade the text and dissolve the image before Clear. PowerWeight stores an int
 * clamped to 0..Define.powerLimit.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Rendering.Universal;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem;
using Utils;

public class PowerController : BasePanel
{
    #region property

    /// <summary>
    /// Keyed by resource path: ShowAboveImage loads each path once, and later calls only toggle
    /// that object's active state.
    /// </summary>
    Dictionary<string, GameObject> aboveImages = new Dictionary<string, GameObject>();

    /// <summary>
    /// DestroyPowerController raises this with energyData before Clear nulls it, and ClearEnd
    /// detaches PowerManager.RemoveFromHandPowers from it.
    /// </summary>
    public System.Action<EnergyData> onUsed;
    public EnergyData energyData { get; private set; }

    //graphic
    public EmptyRaycast rayCastTarget;
    Image frame;
    Image image;
    public Light2D lightPower;
    [SerializeField] TextMeshProUGUI powerValue;
    /// <summary>
    /// InitController and ToTargetPos start a scale tween to Vector3.one only when localScale
    /// exactly equals this value.
    /// </summary>
    public Vector3 initScale = new Vector3(1, 1, 1);

    PowerPositionHolder powerPositionHolder;
    public Transform aboveBase;
    TextMeshProUGUI showNum;
    /// <summary>
    /// One-based position of energyData in the hand list, with 10 written as 0 so it fits one
    /// digit.
    /// </summary>
    int showNumIndex;

    bool locked_;
    /// <summary>
    /// The setter calls Locked only when the value actually changes, so assigning the same value
    /// again does not touch alpha or the lock overlay.
    /// </summary>
    public bool locked
    {
        get { return locked_; }
        set
        {
            if (locked_ != value)
            {
                locked_ = value;
                Locked(locked_);
            }
        }
    }
    /// <summary>
    /// Set by DestroyEffect. While true, Update, OnBeginDrag and SetHolder do nothing, and a
    /// finishing move tween runs DelayDestroyEffect instead of settling.
    /// </summary>
    public bool destroying;

    //工具类属性和字段
    public bool hideNum;

    public static DragStatus dragStatus;
    public static ShipUnitController lastLoad;
    public static PowerController _draggingPowerController;
    static string materialProperty = "_Intensity";
    /// <summary>
    /// Assigning null ends any running PreviewManager preview; a non-null value leaves the preview
    /// alone.
    /// </summary>
    public static PowerController draggingPowerController
    {
        get { return _draggingPowerController; }
        set
        {
            _draggingPowerController = value;
            if (_draggingPowerController == null && Singleton<PreviewManager>.Instance().isPreviewing)
                Singleton<PreviewManager>.Instance().EndPreview();
        }
    }

    public ButtonExtension buttonExtension;
    public GameObject selectLockFrame;

    #endregion

    #region method - init
    /// <summary>
    /// The new modifier hides an inherited member of the same name; the drag code sets this
    /// canvas's sortingOrder to 11 while dragging and back to 10 on return.
    /// </summary>
    new Canvas canvas;
    /// <summary>
    /// Finds child components by name and loads the static slot material only once for all
    /// instances. It also keeps the frame material and text color so ClearEnd can restore them
    /// after the dissolve effect replaces them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (slotMaterial == null) slotMaterial = Materials.GetMaterial(FilePath.hdrPowerIntensity);
        image = GetController<Image>("Image");
        frame = GetController<Image>("Frame");
        powerValue = GetController<TextMeshProUGUI>("PowerValue");
        showNum = GetController<TextMeshProUGUI>("ShowNum");
        canvasGroup = this.GetComponentInChildren<CanvasGroup>();
        canvas = this.GetComponentInChildren<Canvas>();
        canvas.sortingLayerName = "Effect";
        buttonExtension = GetComponent<ButtonExtension>();
        initFrameMaterial = frame.material;
        initColor = powerValue.color;
    }
    /// <summary>
    /// Hides the token instead of destroying it, so a later InitController can reuse the same
    /// object.
    /// </summary>
    public void Clear()
    {
        gameObject.SetActive(false);
        ClearEnd();
    }
    /// <summary>
    /// Resets per-use state and removes every listener that InitController adds. The two lists must
    /// stay in step, or a reused token will react to events for its old data. OnDestroy also runs
    /// this.
    /// </summary>
    void ClearEnd()
    {
        onUsed -= Singleton<PowerManager>.Instance().RemoveFromHandPowers;
        energyData = null;
        locked = false;
        destroying = false;
        hideNum = false;
        timeOffset = 0f;
        notAutoPos = false;

        // Goes through the property setter, so a preview tied to this drag ends too.
        if (draggingPowerController == this) draggingPowerController = null;
        if (moveTween != null) moveTween.Kill();
        if (scaleTween != null) scaleTween.Kill();
        if (textTween != null) textTween.Kill();
        if (powerPositionHolder != null)
            powerPositionHolder.onEnable -= ReterToHolder;

        // Also kills tweens not stored in fields, such as the float-up move in DelayDestroyEffect.
        transform.DOKill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, OnPointClick);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnInit, Unlock);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerPointUp, SetText);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerPointDown, SetText);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerColorUp, SetColor);
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerColorDown, SetColor);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerPointDownPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, Set);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerVisualChange, RefreshImageSprite);

        frame.material = initFrameMaterial;
        powerValue.color = initColor;
    }
    /// <summary>
    /// Flies a token in from a spot to a random point near toPos, then on to its holder. notAutoPos
    /// blocks ReterToHolder and ToTargetPos during the flight. Each offset lies in -0.9..0.9, and
    /// time = 0.4 + (sum of offsets) * 0.1, so it ranges from 0.22 to 0.58 s. For example, offsets
    /// 0.5 and -0.2 give 0.43 s.
    /// </summary>
    public void InitController(EnergyData energyData, Vector3 toPos)
    {
        foreach (var pair in aboveImages)
        {
            pair.Value.gameObject.SetActive(false);
        }

        notAutoPos = true;

        InitController(energyData);

        var offsetV1 = UtilsClass.SystemRandom(-0.9f, 0.9f);
        var offsetV2 = UtilsClass.SystemRandom(-0.9f, 0.9f);
        var offSet = new Vector3(offsetV1, offsetV2);

        var time = 0.4f + (offsetV1 + offsetV2) * 0.1f;

        if (transform.localScale == initScale)
        {
            scaleTween = transform.DOScale(Vector3.one, time).OnComplete(delegate
            {
                scaleTween.Kill();
            });
        }

        // Keeps the token's own z so its depth does not change while it flies.
        toPos = new Vector3(toPos.x, toPos.y, transform.position.z);

        // On arrival it releases notAutoPos and then dissolves if it was destroyed mid-flight,
        // otherwise it moves on. GetTargetPos reads powerPositionHolder, so a holder must be set
        // by the time this completes.
        moveTween = transform.DOMove((toPos + offSet), time).OnComplete(delegate
        {
            notAutoPos = false;

            if (destroying) { DelayDestroyEffect(); return; }

            var v = Vector3.zero;
            float f = 0f;
            GetTargetPos(out v, out f);
            if (transform.position != v)
            {
                ToTargetPos(v, f);
            }
            else
            {
                dragStatus = DragStatus.notDragging;
                transform.localScale = Vector3.one;
            }
        });
    }
    /// <summary>
    /// Limit runs before the values are shown. The back-link energyData.powerController lets other
    /// code find this token from the data.
    /// </summary>
    public void InitController(EnergyData energyData)
    {
        this.energyData = energyData;
        energyData.Limit();
        gameObject.name = energyData.power.ToString() + energyData.powerColor.ToString();
        energyData.powerController = this;
        SetText(energyData.power);
        SetColor(energyData.powerColor);

        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, OnPointClick);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnInit, Unlock);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerPointUp, SetText);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerPointDown, SetText);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerColorUp, SetColor);
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerColorDown, SetColor);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerPointDownPreview, SetTextPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, SetColorPreview);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, Set);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerVisualChange, RefreshImageSprite);

        // Registers the token with UIControllerManager so the controller selection logic can pick
        // it.
        Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
        Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
    }
    private void OnDestroy()
    {
        ClearEnd();
    }

    #endregion

    #region method - UI
    /// <summary>
    /// Runs on previewEnd and redraws from the real data, dropping any preview values shown.
    /// </summary>
    void Set()
    {
        SetText(energyData.power);
        SetColor(energyData.powerColor);
    }
    /// <summary>
    /// Events like this reach every token; only the one passed in redraws and plays the text
    /// effect.
    /// </summary>
    void SetText(PowerController powerController)
    {
        if (powerController == this)
        {
            SetText(energyData.power);
            textTween = Singleton<UIManager>.Instance().TextEffectIn(powerValue.gameObject, 2f, 0.5f);
        }
    }
    /// <summary>
    /// While hideNum is set, the text shows "?" whatever the power is.
    /// </summary>
    public void SetText(int power)
    {
        powerValue.text = power.ToString();
        if (hideNum)
            powerValue.text = "?";
    }
    /// <summary>
    /// Reacts only when the preview allows showing power and PowerManager maps this token's
    /// energyData to that same preview object.
    /// </summary>
    void SetTextPreview(EnergyDataPreview energyDataPreview)
    {
        if (!energyDataPreview.showPower)
            return;

        if (Singleton<PowerManager>.Instance().GetPreviewByEnergyData(energyData) == energyDataPreview)
        {
            SetText(energyDataPreview.power);
            textTween = Singleton<UIManager>.Instance().TextEffectIn(powerValue.gameObject, 2f, 0.5f);
        }
    }
    public void RefreshImageSprite()
    {
        SetColor(energyData.powerColor);
    }
    void SetColor(PowerController powerController)
    {
        if (powerController == this)
        {
            SetColor(energyData.powerColor);
            Singleton<UIManager>.Instance().ImageEffect(image, 2f, 0.5f);
        }
    }
    /// <summary>
    /// PowerVisual sets the sprite, frame and light color together for the given color.
    /// </summary>
    void SetColor(PowerColor powerColor)
    {
        PowerVisual.SetVisual(image, frame, powerColor, lightPower);
    }
    void SetColorPreview(EnergyDataPreview energyDataPreview)
    {
        if (!energyDataPreview.showPowerColor)
            return;

        if (Singleton<PowerManager>.Instance().GetPreviewByEnergyData(energyData) == energyDataPreview)
        {
            PowerVisual.SetVisual(image, frame, energyDataPreview.powerColor, lightPower);
            Singleton<UIManager>.Instance().ImageEffect(image, 2f, 0.5f);
        }
    }
    /// <summary>
    /// Static, so the intensity pulse in OnBeginDrag changes the one material shared by all
    /// instances. Starting a new drag kills the pulse tween left running by the previous one.
    /// </summary>
    static Material slotMaterial;
    static Tween materialColorTween;
    Effect_ImageSpriteFollow lockObj;
    /// <summary>
    /// Listens to playerTurnInit, so a locked token becomes usable again at the start of the
    /// player's turn.
    /// </summary>
    void Unlock()
    {
        if (locked)
            locked = false;
    }
    /// <summary>
    /// Locking halves the alpha and loads the lock overlay on first use, parented to the image so
    /// it follows the sprite. Later locks reuse that overlay, and unlocking only hides it.
    /// </summary>
    void Locked(bool val)
    {
        if (val)
        {
            canvasGroup.alpha = 0.5f;

            if (lockObj == null)
            {
                lockObj = Singleton<ResourcesManager>.Instance().
                       Load<GameObject>(FilePath.powerLock).GetComponent<Effect_ImageSpriteFollow>();
                lockObj.transform.SetParent(image.transform, false);
                lockObj.SetTarget(image);
            }
            lockObj.gameObject.SetActive(true);
        }
        else
        {
            canvasGroup.alpha = 1f;

            if (lockObj != null)
                lockObj.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// While this token is dragged, it follows the active device each frame. On a gamepad it sits
    /// on the holder position with the select frame shown; with mouse or keyboard it follows the
    /// mouse, and on touch the pointer, at 0.75 scale and its own z. Raycasts are turned off so the
    /// drop target under the token can be hit. Left release tries a drop, while right release or a
    /// "Cancel" action sends it back.
    /// </summary>
    private void Update()
    {
        if (!gameObject.activeSelf)
            return;

        if (destroying)
            return;

        if (draggingPowerController == this)
        {
            dragStatus = DragStatus.dragging;

            if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
            {
                selectLockFrame.SetActive(true);
                transform.position = new Vector3(powerPositionHolder.transform.position.x, powerPositionHolder.transform.position.y, transform.position.z);
            }
            else if (Singleton<UIControllerManager>.Instance().lastDevice is Mouse
                 || Singleton<UIControllerManager>.Instance().lastDevice is Keyboard)//键盘鼠标
            {
                selectLockFrame.SetActive(false);
                transform.localScale = Vector3.one * 0.75f;
                transform.position = UtilsClass.GetMouseWorldPositionSelfZ(transform.position.z);
            }
            else if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)//触屏
            {
                selectLockFrame.SetActive(false);
                transform.localScale = Vector3.one * 0.75f;
                transform.position = UtilsClass.GetPointerWorldPositionSelfZ(transform.position.z);
            }

            rayCastTarget.raycastTarget = false;

            if (Mouse.current != null && Mouse.current.leftButton.wasReleasedThisFrame)
            {
                OnEndDrag();
            }
            else if ((Mouse.current != null && Mouse.current.rightButton.wasReleasedThisFrame)
                || Singleton<UIControllerManager>.Instance().lastAction.name == "Cancel") //右键/B-取消拖拽
            {
                Singleton<DragManager>.Instance().isDragging = false;
                selectLockFrame.SetActive(false);
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Cancel");
                ReterToHolder();
                draggingPowerController = null;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragEnd);
                Singleton<UIControllerManager>.Instance().SelectRightestEnergy();
            }
        }
        else
        {
            selectLockFrame.SetActive(false);
            rayCastTarget.raycastTarget = true;

            // While another token is dragged, this one keeps heading for its holder. ReterToHolder
            // does nothing once the token is already there.
            if (draggingPowerController != null)
                ReterToHolder();
        }

        if (showNum == null)
            CreateShowNum();

        // IndexOf plus one gives a number from 1 to 10, and 10 shows as 0. A token missing from
        // the hand gets -1 + 1 = 0, which also shows 0.
        if (Define.systemValue.quickSelectSortShow)
        {
            showNum.gameObject.SetActive(true);
            showNumIndex = Singleton<PowerManager>.Instance().GetHandPowers().IndexOf(energyData) + 1;
            if (showNumIndex == 10) showNumIndex = 0;
            showNum.text = showNumIndex.ToString();
        }
        else
        {
            showNum.gameObject.SetActive(false);
        }
    }

    private void CreateShowNum()
    {
        if (showNum == null)
            showNum = ShowAboveImage(FilePath.powerOrderShowNum).GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// The first call for a path loads the object under aboveBase with zero local position and unit
    /// scale, and caches it. Later calls only reactivate the cached object.
    /// </summary>
    public GameObject ShowAboveImage(string filePath)
    {
        if (aboveImages.ContainsKey(filePath))
        {
            aboveImages[filePath].SetActive(true);
        }
        else
        {
            var go = Singleton<ResourcesManager>.Instance().Load<GameObject>(filePath);
            go.transform.SetParent(aboveBase);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            aboveImages.Add(filePath, go);
        }
        return aboveImages[filePath];
    }

    /// <summary>
    /// A path that was never shown is ignored.
    /// </summary>
    public void HideAboveImage(string filePath)
    {
        if (aboveImages.ContainsKey(filePath))
        {
            aboveImages[filePath].SetActive(false);
        }
    }

    #endregion

    #region method - draging

    /// <summary>
    /// Every token receives every buttonClick. The dragged token treats any click as a drop
    /// attempt, and otherwise only the token whose own button was clicked starts a drag, and only
    /// if nothing else is being dragged.
    /// </summary>
    public void OnPointClick(ButtonExtension buttonExtension)
    {
        if (draggingPowerController == this)
        {
            OnEndDrag();
        }
        else if (draggingPowerController == null && buttonExtension == this.buttonExtension)
        {
            OnBeginDrag();
            Singleton<UIControllerManager>.Instance().SelectShipUnitLoadable(energyData);
        }
    }
    /// <summary>
    /// A drag starts only in the player's turn, on a token that is not locked or being destroyed,
    /// and only when no other token is dragged.
    /// </summary>
    public void OnBeginDrag()
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn
            || locked || destroying || draggingPowerController != null)
            return;

        Singleton<DragManager>.Instance().isDragging = true;

        if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)//手柄
        {
            selectLockFrame.SetActive(true);
        }
        else if (Singleton<UIControllerManager>.Instance().lastDevice is Mouse
            || Singleton<UIControllerManager>.Instance().lastDevice is Keyboard)//键盘鼠标
        {
            transform.position = UtilsClass.GetMouseWorldPositionSelfZ(transform.position.z);
        }
        else if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)//触屏
        {
            selectLockFrame.SetActive(false);
            transform.localScale = Vector3.one * 0.75f;
            transform.position = UtilsClass.GetPointerWorldPositionSelfZ(transform.position.z);
        }
        draggingPowerController = this;
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Click");
        canvas.sortingOrder = 11;
        if (materialColorTween != null)
            materialColorTween.Kill();
        // The shared slot material jumps to intensity 5, then eases to 1.75 over 0.5 s.
        slotMaterial.SetFloat(materialProperty, 5f);
        materialColorTween = slotMaterial.DOFloat(1.75f, materialProperty, 0.5f);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragStart, this);
    }

    /// <summary>
    /// If DragManager.dragTime is under 0.075 s, the call returns at once and the drag stays
    /// active.
    /// </summary>
    public void OnEndDrag()
    {
        if (Singleton<DragManager>.Instance().dragTime < 0.075f)
            return;

        Singleton<DragManager>.Instance().isDragging = false;

        selectLockFrame.SetActive(false);


        // The drag is cancelled when it is not the player's turn, the status is not dragging,
        // there is no target cell, or another token is the one dragged. The return is sent to the
        // dragged token, which may not be this one.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn || dragStatus != DragStatus.dragging
            || ShipUnitVisual.targetShipCell == null || (draggingPowerController != null && draggingPowerController != this))
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Cancel");
            draggingPowerController.ReterToHolder();
            draggingPowerController = null;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragEnd);
            return;
        }

        if (Singleton<PreviewManager>.Instance().isPreviewing)
            Singleton<PreviewManager>.Instance().EndPreview();

        // On a successful load the dragStatus is cleared and the selection moves to the rightmost
        // energy. On failure, or when the cell has no loadable unit, the token goes back to its
        // holder.
        var shipUnitController = ShipUnitVisual.targetShipCell.shipUnitController;
        if (shipUnitController != null && shipUnitController.CheckLoadFlag() &&
            PowerLoad(shipUnitController))
        {
            dragStatus = DragStatus.notDragging;
            Singleton<UIControllerManager>.Instance().SelectRightestEnergy();
        }
        else
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Cancel");
            ReterToHolder();
        }

        draggingPowerController = null;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.powerDragEnd);

        // Only the success branch sets notDragging here, so the unit preview starts only after a
        // load.
        if (dragStatus == DragStatus.notDragging)
            shipUnitController.StartPreview();
    }
    #endregion

    #region method - powerPosition
    /// <summary>
    /// Moves the onEnable subscription from the old holder to the new one. A return already in
    /// flight toward the old holder is stopped, unless the token is still flying in.
    /// </summary>
    public void SetHolder(PowerPositionHolder powerPositionHolder)
    {
        if (destroying)
            return;

        SetHolderOff();
        this.powerPositionHolder = powerPositionHolder;
        powerPositionHolder.onEnable += ReterToHolder;

        if (dragStatus == DragStatus.dragBack && !notAutoPos)
        {
            KillMove();
        }
    }

    public void SetHolderOff()
    {
        if (powerPositionHolder != null)
        {
            powerPositionHolder.onEnable -= ReterToHolder;
            powerPositionHolder = null;
        }
    }

    /// <summary>
    /// Last target from ReterToHolder. DelayDestroyEffect floats the token 2 units above this
    /// point.
    /// </summary>
    float timeOffset;
    Vector3 targetPos = new Vector3();
    /// <summary>
    /// Does nothing without a holder or during a fly-in. It still tweens when already at the target
    /// if destroying is set, because the tween's completion is what starts DelayDestroyEffect.
    /// </summary>
    public void ReterToHolder()
    {
        if (powerPositionHolder == null || notAutoPos) return;

        timeOffset = 0f;
        GetTargetPos(out targetPos, out timeOffset);

        if ((targetPos != transform.position) || destroying)
        {
            dragStatus = DragStatus.dragBack;
            ToTargetPos(targetPos, timeOffset);
            canvas.sortingOrder = 10;
            if (scaleTween == null)
                transform.localScale = Vector3.one;
        }
    }

    void KillMove()
    {
        if (moveTween != null) moveTween.Kill();
    }

    /// <summary>
    /// Target is the holder's x and y with this token's z. Time is distance / 5 * 0.5 clamped to
    /// 0..0.4, so 3 units take 0.3 s and anything beyond 4 units takes 0.4 s.
    /// </summary>
    void GetTargetPos(out Vector3 pos, out float time)
    {
        pos = powerPositionHolder.transform.position;
        pos = new Vector3(pos.x, pos.y, transform.position.z);
        time = Mathf.Clamp((Vector3.Distance(transform.position, pos) / 5f) * 0.5f, 0f, 0.4f);
    }

    Tween moveTween;
    Tween scaleTween;
    Tween textTween;
    bool notAutoPos;

    /// <summary>
    /// When the move ends it re-reads the holder position and calls itself again if the holder
    /// moved. Otherwise it settles at notDragging and unit scale, or dissolves if destroying.
    /// </summary>
    void ToTargetPos(Vector3 pos, float time)
    {
        if (notAutoPos) return;

        KillMove();
        if (transform.localScale == initScale)
        {
            scaleTween = transform.DOScale(Vector3.one, time).OnComplete(delegate
            {
                scaleTween.Kill();
            });
        }
        moveTween = transform.DOMove(pos, time).OnComplete(delegate
        {
            if (destroying) { DelayDestroyEffect(); return; }
            var v = Vector3.zero;
            float f = 0f;
            GetTargetPos(out v, out f);
            if (transform.position != v)
            {
                ToTargetPos(v, f);
            }
            else
            {
                dragStatus = DragStatus.notDragging;
                transform.localScale = Vector3.one;
            }
        });
    }
    #endregion

    #region method - load

    /// <summary>
    /// Saves power first and restores it when LoadEnergy returns false, so a failed load leaves the
    /// data's power unchanged. ShipUnitController decides when to call OnUsed.
    /// </summary>
    public bool PowerLoad(ShipUnitController shipUnitController)
    {
        int powerInt = energyData.power;

        if (shipUnitController.LoadEnergy(energyData, delegate
        {
            OnUsed();
        }))
            return true;

        energyData.power = powerInt;
        return false;
    }

    void OnUsed()
    {
        DestroyPowerController();
    }

    /// <summary>
    /// onUsed runs first, while energyData is still set. The token then leaves its parent, drag
    /// state is reset, Clear deactivates the token for reuse, and PowerManager lays out the hand
    /// again.
    /// </summary>
    public void DestroyPowerController()
    {
        if (onUsed != null) onUsed(energyData);
        transform.SetParent(null);

        dragStatus = DragStatus.notDragging;
        draggingPowerController = null;
        Clear();
        Singleton<PowerManager>.Instance().RefreshPowerPosition();
    }

    /// <summary>
    /// Removes a token without loading it. It keeps its world position under the camera world root
    /// and drops its holder so nothing pulls it back. It then dissolves immediately, leaves the
    /// hand, and raises destroyPowerCore with its data.
    /// </summary>
    public void ConsumePowerController()
    {
        transform.SetParent(Singleton<UIManager>.Instance().worldSpaceRootByCamera, true);

        dragStatus = DragStatus.notDragging;
        draggingPowerController = null;
        SetHolderOff();
        DestroyEffect();
        DestroyEffectProcess();
        Singleton<PowerManager>.Instance().RemoveFromHandPowers(energyData);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.destroyPowerCore, energyData);
        Singleton<PowerManager>.Instance().RefreshPowerPosition();
    }
    /// <summary>
    /// Hands the matching preview object to PowerManager to show the destruction as a preview.
    /// </summary>
    public void ConsumePowerControllerPreview()
    {
        Singleton<PowerManager>.Instance().DestroyHandPowerPreview(Singleton<PowerManager>.Instance().GetPreviewByEnergyData(energyData));
    }
    #endregion

    #region mthod - dissolve

    Material initFrameMaterial;
    Color initColor;
    /// <summary>
    /// Only sets the flag; the visible effect starts when the next move tween completes and calls
    /// DelayDestroyEffect.
    /// </summary>
    public void DestroyEffect()
    {
        destroying = true;
    }
    /// <summary>
    /// Floats 2 units above the last target over 0.35 s, then dissolves and has PowerManager lay
    /// out the hand again.
    /// </summary>
    void DelayDestroyEffect()
    {
        transform.SetParent(Singleton<UIManager>.Instance().worldSpaceRootByCamera, true);

        transform.DOMove(targetPos + new Vector3(0, 2), 0.35f).OnComplete(delegate
        {
            DestroyEffectProcess();
            Singleton<PowerManager>.Instance().RefreshPowerPosition();
        });
    }

    /// <summary>
    /// Fades text alpha from 1 to 0 over 0.75 s with InOutQuint and calls Clear at the end. A new
    /// dissolve material is shared by image and frame, given a random seed, and its _Process runs
    /// from 0 to 1 linearly over the same 0.75 s.
    /// </summary>
    private void DestroyEffectProcess()
    {
        float floatX = 1f;

        DG.Tweening.DOTween.To(() => floatX, end => floatX = end, 0f, 0.75f).SetEase(Ease.InOutQuint).OnUpdate(delegate
        {
            powerValue.color = new Color(powerValue.color.r, powerValue.color.g, powerValue.color.b, floatX);
        }).OnComplete(delegate
        {
            Clear();
        });

        image.material = Materials.CreateMaterial(FilePath.dissvole);
        frame.material = image.material;
        image.material.SetFloat("_Randomness", UtilsClass.SystemRandom(0f, 1f));
        Materials.SetFloat(image.material, "_Process", 0f, 1f, 0.75f, Ease.Linear);
    }
    #endregion
}

[System.Serializable]
public class PowerWeight
{
    /// <summary>
    /// Backing field for power; only the setter writes it, so the clamp always applies.
    /// </summary>
    int _power;
    /// <summary>
    /// 威力有限制
    /// </summary>
    public int power
    {
        get { return _power; }
        set
        {
            _power = value;
            if (_power < 0) _power = 0;
            // Clamps into 0..Define.powerLimit: -3 becomes 0, and any value above the limit
            // becomes the limit.
            if (_power > Define.powerLimit) _power = Define.powerLimit;
        }
    }

    public PowerWeight()
    {

    }

    /// <summary>
    /// Goes through the clamping setter; the parameterless constructor leaves power at 0.
    /// </summary>
    public PowerWeight(int power)
    {
        this.power = power;
    }
}
