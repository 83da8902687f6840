/*
 * Shows one pilot's race icon and three texts that the caller supplies. Refresh is the only public
 * entry point: it swaps the race sprite first and then writes the race, name and description
 * labels unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Lean.Localization;
using DG.Tweening;

public class PilotBannerHover : BasePanel, IHideIgnore
{

    public Image raceMark;
    public TextMeshProUGUI headRaceText;
    public TextMeshProUGUI headName;
    public TextMeshProUGUI headDes;
    public Sprite race_0;
    public Sprite race_1;
    public Sprite race_2;
    public Sprite race_3;

    public void Refresh(Race race, string raceText, string nameText, string desText)
    {
        SetRaceMark(race);
        headRaceText.text = raceText;
        headName.text = nameText;
        headDes.text = desText;
    }
    private void SetRaceMark(Race raceSpecial)
    {
        // Any race not matched by a named case below falls through to default and shows race_0,
        // the same icon as Human.
        switch (raceSpecial)
        {
            case Race.Human:
            default:
                raceMark.sprite = race_0;
                break;
            case Race.AI:
                raceMark.sprite = race_1;
                break;
            case Race.Animal:
                raceMark.sprite = race_2;
                break;
            case Race.Treant:
                raceMark.sprite = race_3;
                break;
        }
    }
}
