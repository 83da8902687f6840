/*
 * Fills an unlock entry with a ship's icon, loaded from the UI sprite folder by its icon name, and
 * its translated name.
 */
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
public class ShipUnlock : MonoBehaviour
{
    public Image image;
    public TextMeshProUGUI unlockText;
    public void Init(DataShip data)
    {
        image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + data.ButtonIcon);
        unlockText.text = LeanLocalization.GetTranslationText(data.Name);
    }
}
