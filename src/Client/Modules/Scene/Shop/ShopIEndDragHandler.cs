/*
 * Declares a MonoBehaviour component that defines no fields or methods.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopIEndDragHandler : MonoBehaviour
{
    
}
