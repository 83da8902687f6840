/*
 * Unit tags None 0, Cannon 1, Support 2, plus NoLimit as -1.
 */
using UnityEngine;
[System.Serializable]
public enum ShipUnitTag
{
    None,Cannon,Support,NoLimit=-1
}
