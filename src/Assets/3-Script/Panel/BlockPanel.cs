/*
 * Tracks the block panels that are currently active in one shared static list. Each panel adds
 * itself when enabled and removes itself when disabled, and selfLayer falls back to the panel's
 * own object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 遮挡面板：激活时挡住其他界面，手柄只能选中selfLayer下的物体
/// </summary>
public class BlockPanel : BasePanel
{
    public static List<BlockPanel> current = new List<BlockPanel>();

    public GameObject selfLayer;

    protected override void Awake()
    {
        base.Awake();
        if (selfLayer == null)
        {
            selfLayer = gameObject;
        }
    }

    private void OnEnable()
    {
        // The check stops a panel from being listed twice if OnEnable runs again without an
        // OnDisable in between.
        if (!current.Contains(this))
        {
            current.Add(this);
        }
    }

    private void OnDisable()
    {
        current.Remove(this);
    }
}
