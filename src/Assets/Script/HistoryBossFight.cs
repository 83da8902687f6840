/*
 * Sets up and shows a chain of boss fights. Init builds a pool of eligible bosses, draws a fixed
 * number of them into the static HistoryBossFightProcess, refills the player ship, and then
 * Refresh shows the current fight through wantedPanel. ReRandomCurrentEnemyShip replaces only the
 * current slot. Init must run before Refresh or a reroll, because both read enemyIDs.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;


public class HistoryBossFight: BasePanel
{
    public TMPro.TextMeshProUGUI processText;
    public WantedPanel wantedPanel;

    public void Init()
    {
        //设置开始boss战不渐进
        Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive = true;
        //重置检查点
        HistoryBossFightProcess.Reset();
        //随机
        int proID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        // Boss IDs banned by any of the current pilot's talent skills are left out of the pool.
        List<int> banEnemyList = new List<int>();
        foreach (TalentSkill data in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills) {
            banEnemyList.AddRange(data.dataTalent.BanEnemyList);
        }
        List<int> list = new List<int>();
        foreach (DataEnemyShip data in DataEnemyShipManager.Instance().GetDataListByInGame(true)) {
            if (data.EnemyType == 2) {
                //有boss战
                if (DataBossFightManager.Instance().GetDataListByID(data.ID).Count != 0 && DataBossFightManager.Instance().GetDataByID(data.ID).InGame) {
                    // An empty OnlyPro lets any ship face this boss. Otherwise the current ship's
                    // save ID must be listed in it. Banned IDs are excluded in both branches.
                    if (data.OnlyPro.Length == 0 && !banEnemyList.Contains(data.ID)) {
                        list.Add(data.ID);
                    } else if (data.OnlyPro.Length != 0 && data.OnlyPro.Contains(proID) && !banEnemyList.Contains(data.ID)) {
                        list.Add(data.ID);
                    }
                }
            }
        }

        // Sets the run back to its first fight before the new IDs are drawn.
        HistoryBossFightProcess.current = 0;
        HistoryBossFightProcess.enemyIDs = Utils.UtilsClass.RandomValues(list, HistoryBossFightProcess._fightCount);
        //满血满移
        PlayerShipData player = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        player.SetHP_Normal(player.maxHP);
        player.SetMove_Normal(player.maxMove);
        Refresh();
    }

    public void ReRandomCurrentEnemyShip() {
        int proID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        List<int> banEnemyList = new List<int>();
        // Every drawn ID, including the current one, is banned. For example, with enemyIDs [5, 9,
        // 12] and current 1, the 9 is replaced by an ID that is none of 5, 9 or 12.
        foreach (int id in HistoryBossFightProcess.enemyIDs) {
            banEnemyList.Add(id);
        }
        foreach (TalentSkill data in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills) {
            banEnemyList.AddRange(data.dataTalent.BanEnemyList);
        }
        List<int> list = new List<int>();
        foreach (DataEnemyShip data in DataEnemyShipManager.Instance().GetDataListByInGame(true)) {
            if (data.EnemyType == 2) {
                //有boss战
                if (DataBossFightManager.Instance().GetDataListByID(data.ID).Count != 0 && DataBossFightManager.Instance().GetDataByID(data.ID).InGame) {
                    if (data.OnlyPro.Length == 0 && !banEnemyList.Contains(data.ID)) {
                        list.Add(data.ID);
                    } else if (data.OnlyPro.Length != 0 && data.OnlyPro.Contains(proID) && !banEnemyList.Contains(data.ID)) {
                        list.Add(data.ID);
                    }
                }
            }
        }

        int newEnemyID = Utils.UtilsClass.GetRandom(list);
        // Only the current slot changes. The other fights and the index stay as they were.
        HistoryBossFightProcess.enemyIDs[HistoryBossFightProcess.current] = newEnemyID;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.wantedRefresh);
        Refresh();
    }

    public void Refresh() {
        Show();
        // current is zero-based, so with current 0 and three fights the text shows 1 and 3.
        processText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("HistoryBossFight/Current"), HistoryBossFightProcess.current + 1, HistoryBossFightProcess.enemyIDs.Count)
             ;
        DataEnemyShip data = HistoryBossFightProcess.GetCurrentDataEnemeyShip();
        DataBossFight boss = HistoryBossFightProcess.GetCurrentDataEnemeyShipBossFight();
        // EnterBattle is the callback for starting this fight, and its id argument is ignored.
        wantedPanel.Init(new Wanted(data, null, (int)WantedType.HistoryBossFight, null), EnterBattle, boss);
        wantedPanel.ActiveRefreshButton();
    }

    void EnterBattle(DataEnemyShip dataEnemyShip, int id) {
        Hide();
        Singleton<WantedManager>.Instance().EnterHistoryBattle(dataEnemyShip);
    }
}
