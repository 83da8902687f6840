/*
 * Shows the danger tier, ship name and pilot name of one enemy in a phase-change list, and adds
 * its three text animators to a caller-owned list so an outside sequence can play them in order.
 */
using System.Collections.Generic;
using Febucci.UI;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;

public class WantedProcessChangeInfo : MonoBehaviour
{
    public TextMeshProUGUI dangerText;
    public TextMeshProUGUI shipName;
    public TextMeshProUGUI pilotName;

    public TextAnimatorPlayer dangerTextPlayer;
    public TextAnimatorPlayer shipNamePlayer;
    public TextAnimatorPlayer pilotNamePlayer;

    /// <summary>
    /// Activates itself first, then appends the danger, ship and pilot players in that order, after
    /// anything already in the list.
    /// </summary>
    public void Refresh(DataEnemyShip data, List<TextAnimatorPlayer> textAnimatorPlayers)
    {
        gameObject.SetActive(true);
        string key = null;
        // Nomal, Elite and Boss map to the Low, Mid and High danger keys; any other type leaves
        // the key null.
        switch ((EnemyType)data.EnemyType)
        {
            case EnemyType.Nomal:
                key = "WantedPanel/Danger/Low";
                break;
            case EnemyType.Elite:
                key = "WantedPanel/Danger/Mid";
                break;
            case EnemyType.Boss:
                key = "WantedPanel/Danger/High";
                break;
        }
        dangerText.text = LeanLocalization.GetTranslationText(key);
        shipName.text = LeanLocalization.GetTranslationText(data.Name);
        pilotName.text = LeanLocalization.GetTranslationText(data.PilotName);

        textAnimatorPlayers.Add(dangerTextPlayer);
        textAnimatorPlayers.Add(shipNamePlayer);
        textAnimatorPlayers.Add(pilotNamePlayer);
    }
}
