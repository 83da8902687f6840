/*
 * One-shot slot callback: OnRefresh invokes onEnable, then clears it.
 */
using System;
using UnityEngine;

public class PowerPositionHolder : MonoBehaviour
{
    public Action onEnable;

    public void OnRefresh()
    {
        onEnable?.Invoke();
        onEnable = null;
    }
}
