/*
 * Drives one entry in a ship selection list. Refresh fills the name label, counts the ship's units
 * and treasures and how many are unlocked, caches the tip strings, and either locks the button or
 * wires its click to the given callback. Hovering an interactable button shows ShipSelectTips with
 * those cached strings, so Refresh must run first.
 */
using System.Linq;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShipSelectButton : MonoBehaviour
{
    public ButtonExtension buttonExtension;
    public TextMeshProUGUI nameText;
    public SaveDataShip saveDataShip;
    public ShipSelectTips shipSelectTips;

    private string nameString;
    private string hpString;
    private string desString;
    private string unitString;
    private string treastureString;
    
    
    public ButtonSelectGroupMember groupMember;

    private void Awake()
    {
        // Overrides any Inspector value with the component on this object; the click callback
        // passes it back.
        groupMember = GetComponent<ButtonSelectGroupMember>();
        
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
    }

    void PointEnter()
    {
        // Locked ships show no tips, while PointExit always hides them.
        if (!buttonExtension.interactable)
            return;
        shipSelectTips.Show();
        shipSelectTips.Refresh(nameString,hpString,desString, unitString, treastureString);
    }


    void PointExit()
    {
        shipSelectTips.Hide();
    }

    public void Refresh(SaveDataShip saveDataShip, DataShip dataShip, System.Action<ButtonSelectGroupMember,int> onClick)
    {
        nameText.text = Lean.Localization.LeanLocalization.GetTranslationText(dataShip.Name);
        this.saveDataShip = saveDataShip;
        
        var save = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        
        int unitTotal = 0;
        int unitUnlock = 0;
        int treasureTotal = 0;
        int treasureUnlock = 0;
        
        int HeroLV = saveDataShip.lv;
        
        var shipUnits = DataShipUnitManager.Instance().GetDataListByInGame();

        foreach (var data in shipUnits)
        {
            // Only entries whose Pros contains this ship's ID are counted.
            if ( data.Pros.Contains(dataShip.ID))
            {
                // Only level-1 entries of GainType 0 or 4 count; e.g. at ship level 3, UnlockLV 2
                // counts as unlocked, UnlockLV 5 does not.
                if (data.GainType == 0 || data.GainType == 4)
                {
                    if (data.Lv == 1)
                    {
                        unitTotal++;
                    }
                    if (data.UnlockLV <= HeroLV && data.Lv == 1)
                    {
                        unitUnlock++;
                    }
                }
            }
        }
        
        var treasure = DataTreasureManager.Instance().GetDataListByInGame();

        foreach (var data in treasure)
        {
            if ( data.Pros.Contains(dataShip.ID))
            {
                if (data.GainType == 0 || data.GainType == 1 || data.GainType == 2 || data.GainType == 4)
                {
                    treasureTotal++;
                    // Unlocked needs both the level requirement and the treasure ID in the current
                    // save's treasuresAdded.
                    if (data.UnlockLV <= HeroLV && save.treasuresAdded.Contains(data.ID))
                    {
                        treasureUnlock++;
                    }
                }
            }
        }
        
        nameString =  Lean.Localization.LeanLocalization.GetTranslationText(dataShip.Name);
        hpString = Lean.Localization.LeanLocalization.GetTranslationText("ShipSelectButton/HP") + RareColor.GetColorForm(RareColor.hpRed , dataShip.HP.ToString());
        desString = Lean.Localization.LeanLocalization.GetTranslationText(dataShip.Des);
        unitString = unitUnlock.ToString() + "/" + unitTotal.ToString();
        treastureString = treasureUnlock.ToString() + "/" + treasureTotal.ToString();
        
        
        
        // Clears earlier handlers so repeated Refresh calls don't stack clicks.
        buttonExtension.ClearOnClick();
        
        if (!saveDataShip.unlock)
        {
            buttonExtension.interactable = false;
                
            // Shows the localized unlock format string with the ship's UnlockLV filled into its
            // placeholder instead of the name.
            nameText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("ShipSelectPanel/Info/Unlock"),dataShip.UnlockLV);
                
        }
        else
        {
            buttonExtension.interactable = true;
                
            buttonExtension.AddOnClick(() =>
            {
                // Reports the ship ID from the save data passed to this Refresh call.
                onClick(groupMember,saveDataShip.shipID);
            });
        }
    }
}
