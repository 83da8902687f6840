using UnityEngine;

/// <summary>
/// 船只升级效果
/// </summary>
public enum ShipUpgradeType
{
    Shape
}
