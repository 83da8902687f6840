/*
 * Adds no members to ShipUnitController; the player ship controller attaches it as the component
 * type for the units it builds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;


public class PlayerShipUnitController : ShipUnitController
{
}
