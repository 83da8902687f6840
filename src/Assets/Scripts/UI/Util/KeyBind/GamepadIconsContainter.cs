/*
 * Holds two GamepadIcons sets, one per controller family, both created non-null so they can be
 * filled in without a null check.
 */
using UnityEngine;

/// <summary>
/// 手柄按键图标
/// </summary>
public class GamepadIconsContainter : MonoBehaviour
{
    public GamepadIcons xbox = new GamepadIcons();
    public GamepadIcons ps4 = new GamepadIcons();
}
