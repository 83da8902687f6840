/*
 * Ship shown on the refit screen. InitController builds a ShipRefitVisual, stores itself in the
 * static field, hides the ship canvas, shows the moving-trail group, and subscribes to the
 * SelectShip input and several ShipData events; OnDestroy removes each of these. CreateShipRefit
 * loads and initializes the ship only when no instance exists, and in both cases replays a fly-in
 * from the left. The static moving flag blocks ship selection until that tween completes or is
 * killed. DestroyShipRefit kills the tween and destroys the object at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.InputSystem;


public class ShipRefitController : ShipBaseController
{
    //单例
    public static ShipRefitController shipRefitController;
    public ShipRefitVisual shipRefitVisual;
    /// <summary>
    /// True while the fly-in tween is running; OnActionTriggered ignores input while it is set.
    /// </summary>
    public static bool moving;

    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);
        shipRefitVisual = new ShipRefitVisual(this, shipData);
        shipRefitController = this;
        shipCanvas.gameObject.SetActive(false);
        var mT = shipRefitVisual.shipMod.GetMovingTrailFater();
        if (mT != null)
        {
            mT.gameObject.SetActive(true);
        }

        // This handler and every listener below are removed again in OnDestroy.
        Singleton<UIManager>.Instance().input.actions["SelectShip"].performed += OnActionTriggered;
        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipData, int>(EventName.moveAdd_normal, MoveChangeEffect);

        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipData, int>(EventName.moveSub_normal, MoveChangeEffect);

        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(
            EventName.healDamage_normal, HealEffect);

        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipData, int>(
                EventName.takeDamage_normal, DamageEffect);

        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipData, int>(
                EventName.shieldMaxAdd, ShieldAddEffect);

        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipData, int>(
                EventName.shieldMaxSub, ShieldSubEffect);

        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipData, int>(
                EventName.exchangeAdd_normal, ExchangeAddEffect);
        Singleton<EventCenter>.Instance()
            .AddEventListener<ShipData, int>(
                EventName.exchangeSub_normal, ExchangeSubEffect);
    }

    private void OnActionTriggered(InputAction.CallbackContext callbackContext)
    {
        if (moving)
        {
            return;
        }

        // Passes this ship's unit controllers to the UI selection.
        Singleton<UIControllerManager>.Instance().SelectShipUnit(shipUnitControllers);
    }

    public static void CreateShipRefit()
    {
        if (shipRefitController == null)
        {
            // The component is added to the loaded resource at runtime, then the ship is placed at
            // origin and initialized with the current player ship data.
            shipRefitController = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources)
                .AddComponent<ShipRefitController>();
            shipRefitController.transform.position = Define.shipOrigin;
            shipRefitController.InitController(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
        }
        else
        {
            shipRefitController.transform.position = Define.shipOrigin;
        }

        SetPosAni();
    }

    static void SetPosAni()
    {
        moving = true;
        //飞船从左边飞入
        shipRefitController.transform.position = new Vector3(-15, 0, 0);
        shipRefitController.transform.DOMove(Define.shipOrigin, 1f)
            .SetEase(Ease.OutSine)
            .OnComplete(() => { moving = false; })
            .OnKill(() => { moving = false; });
    }

    public static void DestroyShipRefit()
    {
        if (shipRefitController != null)
        {
            shipRefitController.transform.DOKill();
            // DestroyImmediate runs OnDestroy before returning, so the unsubscribes finish inside
            // this call.
            Object.DestroyImmediate(shipRefitController.gameObject);
            moving = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        shipData.grid.ClearListener();
        // Unsubscribes from the input action only when the input and that action are still
        // available.
        if (Singleton<UIManager>.Instance().input != null &&
            Singleton<UIManager>.Instance().input.actions["SelectShip"] != null)
        {
            Singleton<UIManager>.Instance().input.actions["SelectShip"].performed -= OnActionTriggered;
        }

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveAdd_normal,
            MoveChangeEffect);

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveSub_normal,
            MoveChangeEffect);

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.healDamage_normal,
            HealEffect);

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(
            EventName.takeDamage_normal, DamageEffect);

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(
            EventName.shieldMaxAdd, ShieldAddEffect);

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(
            EventName.shieldMaxSub, ShieldSubEffect);


        Singleton<EventCenter>.Instance()
            .RemoveEventListener<ShipData, int>(EventName.exchangeAdd_normal, ExchangeAddEffect);
        Singleton<EventCenter>.Instance()
            .RemoveEventListener<ShipData, int>(EventName.exchangeSub_normal, ExchangeSubEffect);
    }
}
