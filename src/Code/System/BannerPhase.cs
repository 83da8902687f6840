/*
 * One enemy icon in the banner's phase row. Init picks the sprite and danger label from the enemy
 * type and sets a hover description. SetNormal, SetDefeated and SetBattle switch the color, the
 * marker dot and the yoyo animation; only SetBattle shows the dot, enables the yoyo and plays the
 * image effect.
 */
using UnityEngine;
using UnityEngine.UI;
public class BannerPhase : MonoBehaviour
{
    public Image image;
    public Color normalColor;
    public Color defeatedColor;
    public Color battleColor;
    public ImageYoyo imageYoyo;
    public GameObject dot;

    public SelectableExtension selectableExtension;
    public void Init(Tool.Database.DataEnemyShip dataEnemy)
    {
        // For an enemy type other than the three handled cases, des stays null and the sprite is
        // left unchanged.
        string des = null;
        switch ((EnemyType)dataEnemy.EnemyType)
        {
            case EnemyType.Nomal:
                des = "WantedPanel/Danger/Low";
                image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_minion");
                break;
            case EnemyType.Elite:
                des = "WantedPanel/Danger/Mid";
                image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_elite");
                break;
            case EnemyType.Boss:
                des = "WantedPanel/Danger/High";
                image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_boss");
                break;
        }

        // The hover has three lines, each localised: the danger label, the enemy ship name and the
        // pilot name.
        des = Lean.Localization.LeanLocalization.GetTranslationText(des) + "\n" + Lean.Localization.LeanLocalization.GetTranslationText(dataEnemy.Name) + "\n" + Lean.Localization.LeanLocalization.GetTranslationText(dataEnemy.PilotName);
        selectableExtension.SetDes(des, true);
    }
    public void SetNormal()
    {
        dot.SetActive(false);
        imageYoyo.enabled = false;
        image.color = normalColor;
    }
    public void SetDefeated()
    {
        dot.SetActive(false);
        imageYoyo.enabled = false;
        image.color = defeatedColor;
    }
    public void SetBattle()
    {
        dot.SetActive(true);
        image.color = battleColor;
        imageYoyo.enabled = true;
        Singleton<UIManager>.Instance().ImageEffect(image);
    }
}
