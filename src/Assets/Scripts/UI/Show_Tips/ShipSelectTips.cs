/*
 * Tooltip panel for a ship: Refresh writes five prepared strings into its text fields, then starts
 * a coroutine that asks the UI manager to apply its area limit to this panel.
 */
using System.Collections;
using TMPro;
using Tool.Database;
using UnityEngine;

public class ShipSelectTips : BasePanel, IHideIgnore
{
    public TextMeshProUGUI nameText, hpText, desText, unitUnlockText,treasureUnlockText;

    public Vector3 targetPos;
    public Vector3 offsetVector;

    public void Refresh(string name, string hp, string feature,string unitUnlock,string treasureUnlock)
    {
        nameText.text = name;
        hpText.text = hp;
        desText.text = feature;
        unitUnlockText.text = unitUnlock;
        treasureUnlockText.text = treasureUnlock;
        StartCoroutine(Limit());
    }
    private IEnumerator Limit()
    {
        // Waiting until the end of the frame makes the limit run after this frame's text changes
        // rather than before them.
        yield return StaticTool.waitForEndOfFrame;
        Singleton<UIManager>.Instance().UIAreaLimit(this);
    }
}
