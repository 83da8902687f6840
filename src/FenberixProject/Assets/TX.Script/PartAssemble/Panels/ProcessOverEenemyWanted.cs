/*
 * Fills the wanted block of a panel. With enemy data, Init shows the localized pilot and ship
 * names and loads the icon from spriteWanted plus Image plus "_icon". With null, it shows "???"
 * and a text placeholder instead. Init always hides the check mark; a later StartAni shows it only
 * when Init got ani true.
 */
using System.Runtime.CompilerServices;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class ProcessOverEenemyWanted : MonoBehaviour
{
    public GameObject wanted_check;
    public TextMeshProUGUI wanted_pilot;    //人名
    public TextMeshProUGUI wanted_ship;     //敌舰名
    public TextMeshProUGUI wanted_imageText;
    public Image wanted_image_Icon;             //悬赏人员头像，如果有特殊头像的话会使用一张特殊的头像;

    bool wanted_Ani;
    /// <summary>
    /// 设置赏金界面信息（启动不再Awake，初始化的时候需要加载图片）
    /// </summary>
    /// <param name="ani">是否播放进度条动画</param>
    /// <param name="dataEnemy">是否存在悬赏数据</param>
    public void Init(bool ani, DataEnemyShip dataEnemy)
    {
        // Kept for StartAni, which runs after Init.
        wanted_Ani = ani;
        // Hidden here so the mark appears only through StartAni.
        wanted_check.SetActive(false);
        if (dataEnemy != null)
        {
            this.wanted_pilot.text = LeanLocalization.GetTranslationText(dataEnemy.PilotName);
            this.wanted_ship.text = LeanLocalization.GetTranslationText(dataEnemy.Name);
            this.wanted_imageText.gameObject.SetActive(false);
            this.wanted_image_Icon.sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteWanted + dataEnemy.Image + "_icon");
            this.wanted_image_Icon.enabled = true;
        }
        else
        {
            this.wanted_pilot.text = "???";
            this.wanted_ship.text = "???";
            this.wanted_imageText.gameObject.SetActive(true);
            this.wanted_image_Icon.enabled = false;
        }
    }

    public void StartAni()
    {
        if (wanted_Ani)
        {
            wanted_check.SetActive(true);
        }
    }
}
