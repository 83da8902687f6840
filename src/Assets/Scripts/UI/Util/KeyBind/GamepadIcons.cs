/*
 * Looks up a sprite for a control path using two serialized lists that are matched by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一种手柄的按键图标：controlPaths[i]（如 buttonSouth、leftTrigger）对应 sprites[i]
/// </summary>
[Serializable]
public class GamepadIcons
{
    public List<string> controlPaths = new List<string>();
    public List<Sprite> sprites = new List<Sprite>();

    public Sprite GetSprite(string controlPath)
    {
        int index = controlPaths.IndexOf(controlPath);
        // Returns null for an unknown path or for a path with no sprite at its index. When a path
        // repeats, its first entry wins.
        if (index < 0 || index >= sprites.Count)
        {
            return null;
        }
        return sprites[index];
    }
}
