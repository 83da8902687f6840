/*
 * Display-only ship controller. Initialization builds a ShipShowVisual, stores itself in a static
 * field and hides the ship canvas; destruction kills its transform tweens and clears the grid
 * listeners.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;


public class ShipShowController : ShipBaseController
{
    //单例
    public static ShipShowController shipController;
    public ShipShowVisual shipVisual;

    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);
        shipVisual = new ShipShowVisual(this, shipData);
        shipController = this;
        shipCanvas.gameObject.SetActive(false);
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        transform.DOKill();
        shipData.grid.ClearListener();
    }
}
