/*
 * Saves and restores game progress per save slot as JSON through JsonManager. It handles the
 * account-level pack of slots, system settings, the live run spread across several managers,
 * history snapshots and two Random.State streams. The run's parts (define values, ship, pilot,
 * items, treasures, wanted and event process) are written and read under fixed keys for
 * saveDataPack.currentSaveData, so LoadPermanentData must run before any slot-scoped call, and
 * Init must run before anything that uses jsonManager. Loading rebuilds derived manager state
 * after deserializing: the cannon and support item lists, treasure skills, pilot init and the
 * random streams. Folder helpers empty or remove slot, history and progress folders under
 * Application.persistentDataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using LitJson;
using LitJson.Extensions;
using Lean.Localization;
using Tool.Database;
using UnityEngine;

/// <summary>
/// Holds the loaded account pack and reaches the other managers through their singletons; it keeps
/// no run data of its own.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    //账号文件都存在这个类里
    public SaveDataPack saveDataPack;

    //方便调用
    private JsonManager jsonManager;

    //初始化
    public void Init()
    {
        // Caches the JsonManager singleton. Every method here that uses the jsonManager field
        // needs this to have run first; Load and LoadFromHistory call JsonManager.Instance()
        // directly instead.
        jsonManager = JsonManager.Instance();
    }

    //保存系统数据
    public void SaveSystemData()
    {
        // Writes Define.systemValue under the name "system", with no slot argument.
        jsonManager.SavePermanentData(Define.systemValue, "system");
    }

    //读取系统数据
    public void LoadSystemData()
    {
        //读取在游戏之前
        Define.systemValue = jsonManager.LoadPermanentData<SystemValue>("system");
    }

    //保存账号文件
    public void SavePermanentData()
    {
        // Writes the whole pack, including currentSaveData and every slot entry, under "datas".
        // CreateSaveData and DeleteSaveData call this so slot changes persist at once.
        jsonManager.SavePermanentData(saveDataPack, "datas");
    }

    //读取账号文件
    public void LoadPermanentData()
    {
        //读取在游戏之前
        saveDataPack = jsonManager.LoadPermanentData<SaveDataPack>("datas");
        // A pack with no slots gets Init, so the slot indexers in CreateSaveData and
        // DeleteSaveData have entries to assign.
        if(saveDataPack.saveDatas.Count == 0)
        {
            saveDataPack.Init();
        }
        foreach (var saveData in saveDataPack.saveDatas)
        {
            // DeleteSaveData stores deleted slots as null, so they are skipped rather than given
            // OnLoad.
            if(saveData != null)
            {
                saveData.OnLoad();
            }
        }
    }

    //保存进度
    public void Save()
    {
        // Autosave runs only while the process is in the During status and flagged saveToHistory.
        // Any other status returns without writing anything, including the seeds.
        if (WantedManager.Instance().wantedProcess.processStatus != WantedProcessStatus.During || !WantedManager.Instance().wantedProcess.saveToHistory)
        {
            return;
        }
        // Saving inside a battle is refused and logged, so this path never writes mid-battle
        // state.
        if (BattleManager.Instance().inBattle)
        {
            DebugLog.LogError("SaveInBattle");
            return;
        }
        // These seven keys must match the ones Load reads back; each part is written for the
        // current slot.
        jsonManager.SaveData(Define.defineValue, saveDataPack.currentSaveData, "define");
        jsonManager.SaveData(ShipDatasManager.Instance().currentPlayerShipData, saveDataPack.currentSaveData, "ship");
        jsonManager.SaveData(ShipDatasManager.Instance().currentPilotData, saveDataPack.currentSaveData, "pilot");
        jsonManager.SaveData(ItemManager.Instance().itemUnits, saveDataPack.currentSaveData, "item");
        jsonManager.SaveData(ItemManager.Instance().treasures, saveDataPack.currentSaveData, "treasure");
        jsonManager.SaveData(WantedManager.Instance().wantedProcess, saveDataPack.currentSaveData, "wantedProcess");
        jsonManager.SaveData(WantedManager.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess");
        // Both random streams are written with the parts so a reload resumes the same random
        // sequence instead of reseeding.
        SaveRandomSeedStatus();
        SaveRandomSeedPowerStatus();
    }

    //结算保存
    public void EndSave()
    {
        //账号数据保存
        SavePermanentData();

        // Unlike Save, this runs with no status or battle check. It first persists the account
        // pack, then writes the same seven parts and both seeds.
        DebugLog.Log("EndSave");
        jsonManager.SaveData (Define.defineValue, saveDataPack.currentSaveData, "define");
        jsonManager.SaveData(ShipDatasManager.Instance().currentPlayerShipData, saveDataPack.currentSaveData, "ship");
        jsonManager.SaveData(ShipDatasManager.Instance().currentPilotData, saveDataPack.currentSaveData, "pilot");
        jsonManager.SaveData(ItemManager.Instance().itemUnits, saveDataPack.currentSaveData, "item");
        jsonManager.SaveData(ItemManager.Instance().treasures, saveDataPack.currentSaveData, "treasure");
        jsonManager.SaveData(WantedManager.Instance().wantedProcess, saveDataPack.currentSaveData, "wantedProcess");
        jsonManager.SaveData(WantedManager.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess");
        SaveRandomSeedStatus();
        SaveRandomSeedPowerStatus();
    }

    //读取进度
    public void Load()
    {
        try
        {
            // Parts are read under the same keys Save wrote. An exception in any step skips the
            // rest and goes to ProcessError, leaving the managers partly replaced.
            Define.defineValue = JsonManager.Instance().LoadData<DefineValue>(saveDataPack.currentSaveData, "define");
            
            ShipDatasManager.Instance().currentPlayerShipData = JsonManager.Instance().LoadData<PlayerShipData>(saveDataPack.currentSaveData, "ship");
            ShipDatasManager.Instance().currentPilotData = JsonManager.Instance().LoadData<PlayerPilotData>(saveDataPack.currentSaveData, "pilot");
            ShipDatasManager.Instance().currentPilotData.Init();
            // The seed restore comes after the ship is loaded because, when the seed file is
            // missing or unreadable, CreateRandomSeed looks up the current ship's save entry to
            // record the new seed on its pilot.
            CreateRandomSeed();
            ItemManager.Instance().itemUnits = JsonManager.Instance().LoadData<List<ItemUnit>>(saveDataPack.currentSaveData, "item");
            // Both lists are cleared before regrouping so no items from an earlier run remain.
            // Each unit whose data Type equals UnitType.Cannon goes to itemCannons, and every
            // other type goes to itemSupports.
            ItemManager.Instance().itemCannons.Clear();
            ItemManager.Instance().itemSupports.Clear();
            foreach (var itemUnit in ItemManager.Instance().itemUnits)
            {
                if(itemUnit.unitData.GetData().Type == (int)UnitType.Cannon)
                {
                    ItemManager.Instance().itemCannons.Add(itemUnit);
                }
                else
                {
                    ItemManager.Instance().itemSupports.Add(itemUnit);
                }
            }
            ItemManager.Instance().treasures = JsonManager.Instance().LoadData<List<ItemTreasure>>(saveDataPack.currentSaveData, "treasure");
            foreach (var treasure in ItemManager.Instance().treasures)
            {
                // Treasures come back from JSON as data only, and AddSkill is called on each to
                // apply its skill again.
                treasure.AddSkill();
            }
            WantedManager.Instance().wantedProcess = JsonManager.Instance().LoadData<WantedProcess>(saveDataPack.currentSaveData, "wantedProcess");
            WantedManager.Instance().eventProcess = JsonManager.Instance().LoadData<EventProcess>(saveDataPack.currentSaveData, "eventProcess");
            // JsonInit runs on the freshly read process before WantedManager.Load is called.
            WantedManager.Instance().wantedProcess.JsonInit();
            WantedManager.Instance().Load();
        }
		catch (System.Exception)
        {
            ProcessError();
        }
    }


    public void ProcessError()
    {
        // Shows a localized confirm panel on the overlay layer. Its confirm callback clears hidden
        // panels, returns to the launcher panel and empties the current slot's Save folder, which
        // also removes both seed files.
        UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay,
            (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("Launcher/SaveError"),
                    ()=> { Singleton<UIManager>.Instance().ClearHidePanels(); Singleton<WantedManager>.Instance().ShowLauncherPanel(); Singleton<SaveManager>.Instance().DeleteProcess(); });
            }, false);
    }

    //保存事件 直接默认存档 每次新加应该都新创一次
    public void SaveEventProcess()
    {
        // Writes only the event process for the current slot, without Save's status or battle
        // checks.
        jsonManager.SaveData(WantedManager.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess");
    }

    /// <summary>
    /// Returns the history name even when writing throws, so callers always get a name back.
    /// </summary>
    public string SaveToHistory()
    {
        DebugLog.Log("SaveHistory");
        //历史文件命名：年月日天时分秒_飞机ID_飞行员ID_声望等级_是否通关
        string fileName = Utils.UtilsClass.CurrentTime();
        try
        {
            fileName += "_" + ShipDatasManager.Instance().currentPlayerShipData.GetSaveDataID();
            fileName += "_" + ShipDatasManager.Instance().currentPilotData.dataPilot.ID;
            fileName += "_" + WantedManager.Instance().wantedProcess.processAdvance.lv;
            fileName += "_" + WantedManager.Instance().wantedProcess.processStatus;

            jsonManager.SaveDataToHistory(Define.defineValue, saveDataPack.currentSaveData, "define", fileName);
            jsonManager.SaveDataToHistory(ShipDatasManager.Instance().currentPlayerShipData, saveDataPack.currentSaveData, "ship", fileName);
            jsonManager.SaveDataToHistory(ShipDatasManager.Instance().currentPilotData, saveDataPack.currentSaveData, "pilot", fileName);
            jsonManager.SaveDataToHistory(ItemManager.Instance().itemUnits, saveDataPack.currentSaveData, "item", fileName);
            jsonManager.SaveDataToHistory(ItemManager.Instance().treasures, saveDataPack.currentSaveData, "treasure", fileName);
            // ClearPool is called on the live process itself before it is written to history.
            WantedManager.Instance().wantedProcess.ClearPool();
            jsonManager.SaveDataToHistory(WantedManager.Instance().wantedProcess, saveDataPack.currentSaveData, "wantedProcess", fileName);
            jsonManager.SaveDataToHistory(WantedManager.Instance().eventProcess, saveDataPack.currentSaveData, "eventProcess", fileName);
        }
		catch (Exception)
        {
            // On any exception, the parts already written stay in the history folder and the rest
            // are skipped.
            return fileName;
        }

        return fileName;
    }

    //保存备份
    public void SaveToBackUp()
    {
        // Writes the same pack under a second name, as a separate copy beside "datas".
        jsonManager.SavePermanentData(saveDataPack, "datasbackup");
    }

    public void SaveToBackUpToLocal()
    {
        // Uses JsonManager's local variant, under its own name.
        jsonManager.SavePermanentDataToLocal(saveDataPack, "datasbackuplocal");
    }


    //读取历史
    public bool LoadFromHistory(DirectoryInfo info, HistoryPanel historyPanel)
    {
        try
        {
            // The directory name selects the snapshot, and parts load in the same order as Load. A
            // failure here returns false before WantedManager.LoadHistory runs.
            Define.defineValue = JsonManager.Instance().LoadDataFromHistory<DefineValue>(saveDataPack.currentSaveData, "define", info.Name);
            ShipDatasManager.Instance().currentPlayerShipData = JsonManager.Instance().LoadDataFromHistory<PlayerShipData>(saveDataPack.currentSaveData, "ship", info.Name);
            ShipDatasManager.Instance().currentPilotData = JsonManager.Instance().LoadDataFromHistory<PlayerPilotData>(saveDataPack.currentSaveData, "pilot", info.Name);
            ShipDatasManager.Instance().currentPilotData.Init();
            ItemManager.Instance().itemUnits = JsonManager.Instance().LoadDataFromHistory<List<ItemUnit>>(saveDataPack.currentSaveData, "item", info.Name);
            ItemManager.Instance().itemCannons.Clear();
            ItemManager.Instance().itemSupports.Clear();
            foreach (var itemUnit in ItemManager.Instance().itemUnits)
            {
                if (itemUnit.unitData.GetData().Type == (int)UnitType.Cannon)
                {
                    ItemManager.Instance().itemCannons.Add(itemUnit);
                }
                else
                {
                    ItemManager.Instance().itemSupports.Add(itemUnit);
                }
            }
            // The old treasures are cleared through ItemManager before the list is replaced, then
            // each new treasure's skill is added.
            ItemManager.Instance().ClearTreasure();
            ItemManager.Instance().treasures = JsonManager.Instance().LoadDataFromHistory<List<ItemTreasure>>(saveDataPack.currentSaveData, "treasure", info.Name);
            foreach (var treasure in ItemManager.Instance().treasures)
            {
                treasure.AddSkill();
            }
            WantedManager.Instance().wantedProcess = JsonManager.Instance().LoadDataFromHistory<WantedProcess>(saveDataPack.currentSaveData, "wantedProcess", info.Name);
            WantedManager.Instance().eventProcess = JsonManager.Instance().LoadDataFromHistory<EventProcess>(saveDataPack.currentSaveData, "eventProcess", info.Name);
            WantedManager.Instance().wantedProcess.JsonInit();
        }
		catch (Exception)
        {
            return false;
        }

        //读取进度
        try
        {
            // Runs only after every part has loaded. A failure here also returns false, with the
            // managers already holding the snapshot's data.
            WantedManager.Instance().LoadHistory(info, historyPanel);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    //获取路径下一级文件夹名称
    public List<DirectoryInfo> GetDirectoryNames(string path)
    {
        if (Directory.Exists(path))
        {
            // Only direct subfolders are returned. A missing path yields null rather than an empty
            // list.
            return new DirectoryInfo(path).GetDirectories("*", SearchOption.TopDirectoryOnly).ToList();
        }
        else
        {
            return null;
        }
    }




    //删除文件夹内的所有文件和子文件夹 是否删除文件夹本身
    public void DelectDir(string srcPath, bool deletedirectory = false)
    {
        // A missing folder is a no-op. Subfolders are deleted recursively and files one by one.
        // The folder itself stays unless deletedirectory is true; by then it is empty, so the
        // non-recursive Directory.Delete can remove it.
        if (Directory.Exists(srcPath) == false) return;
        DirectoryInfo directoryInfo = new DirectoryInfo(srcPath);
        FileSystemInfo[] fileSystemInfos = directoryInfo.GetFileSystemInfos();
        foreach (FileSystemInfo fileSystemInfo in fileSystemInfos)
        {
            if (fileSystemInfo is DirectoryInfo)     //判断是否文件夹
            {
                DirectoryInfo subdir = new DirectoryInfo(fileSystemInfo.FullName);
                subdir.Delete(true);          //删除子目录和文件
            }
            else
            {
                File.Delete(fileSystemInfo.FullName);      //删除指定文件
            }
        }
        if (deletedirectory)
        {
            Directory.Delete(srcPath);        //删除当前文件夹 内部文件会先删除
        }
    }

    //删除某文件或文件夹 有条件
    public void DelectDirByCondition(string srcPath, Func<string, bool> func = null)
    {
        // Only top-level subfolders are tested, and loose files are left in place. The predicate
        // gets the full path, so a test like Contains("Lose") also sees the parent folder names.
        if (Directory.Exists(srcPath) == false) return;

        DirectoryInfo directory = new DirectoryInfo(srcPath);
        DirectoryInfo[] directoryInfos = directory.GetDirectories();
        foreach (var d in directoryInfos)
        {
            if (func(d.FullName))
            {
                Directory.Delete(d.FullName, true);
            }
        }
    }


    //建立随机数种子
    public void CreateRandomSeed()
    {
        // Seeds live in Save/<slot>/Save under persistentDataPath. The folder is created first
        // because SaveRandomSeedStatus and SaveRandomSeedPowerStatus write there without creating
        // it.
        string path = Application.persistentDataPath + "/Save/" + saveDataPack.currentSaveData.ToString() + "/Save";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        string randomSeedPath = path + "/RandomSeed.dat";
        string randomSeedPowerPath = path + "/RandomSeedPower.dat";
        //存档不存在或损坏
        if (!File.Exists(randomSeedPath) || !TryReadRandomState(randomSeedPath, out UnityEngine.Random.State seedState))
        {
            // unchecked keeps the low 32 bits of the tick count, so the seed can be negative. The
            // seed is also stored on the current pilot when one is found.
            int seed = unchecked((int)DateTime.Now.Ticks);
            UnityEngine.Random.InitState(seed);
            Utils.UtilsClass.state = UnityEngine.Random.state;
            var pilot = GetCurrentSaveShipData()?.currentPilot;
            if (pilot != null)
            {
                pilot.seed = seed;
            }
            SaveRandomSeedStatus();
        }
        else
        {
            // A readable file restores the exact generator state, so numbers continue where they
            // stopped instead of restarting from a seed.
            UnityEngine.Random.state = seedState;
            Utils.UtilsClass.state = UnityEngine.Random.state;
        }


        if (!File.Exists(randomSeedPowerPath) || !TryReadRandomState(randomSeedPowerPath, out UnityEngine.Random.State powerState))
        {
            // This reseeds UnityEngine.Random itself. After this branch the global generator holds
            // the power stream's state, while the main state is kept only in
            // Utils.UtilsClass.state.
            UnityEngine.Random.InitState(unchecked((int)DateTime.Now.Ticks));
            Utils.UtilsClass.state_power = UnityEngine.Random.state;
            SaveRandomSeedPowerStatus();
        }
        else
        {
            Utils.UtilsClass.state_power = powerState;
        }
    }

    /// <summary>
    /// Always reseeds both streams from the clock and overwrites both files, ignoring existing
    /// ones. Unlike CreateRandomSeed, it does not record the seed on the pilot.
    /// </summary>
    public void CreateRandomSeedForce()
    {
        string path = Application.persistentDataPath + "/Save/" + saveDataPack.currentSaveData.ToString() + "/Save";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        int seed = unchecked((int)DateTime.Now.Ticks);
        UnityEngine.Random.InitState(seed);
        Utils.UtilsClass.state = UnityEngine.Random.state;
        // seed + 1 gives the power stream a different start: seed 100 starts the main state from
        // 100 and the power state from 101. Random is left on the power state.
        UnityEngine.Random.InitState(seed + 1);
        Utils.UtilsClass.state_power = UnityEngine.Random.state;
        SaveRandomSeedStatus();
        SaveRandomSeedPowerStatus();
    }

    /// <summary>
    /// Same as CreateRandomSeedForce but with a caller-given seed, so a given seed reproduces both
    /// starting states.
    /// </summary>
    public void CreateRandomSeed(int seed)
    {
        string path = Application.persistentDataPath + "/Save/" + saveDataPack.currentSaveData.ToString() + "/Save";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        UnityEngine.Random.InitState(seed);
        Utils.UtilsClass.state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(seed + 1);
        Utils.UtilsClass.state_power = UnityEngine.Random.state;
        SaveRandomSeedStatus();
        SaveRandomSeedPowerStatus();
    }

    public void SaveRandomSeedStatus()
    {
        // Serializes the stored Utils.UtilsClass.state, not the live UnityEngine.Random.state. The
        // Save folder must already exist.
        File.WriteAllText(Application.persistentDataPath + "/Save/" + saveDataPack.currentSaveData.ToString() + "/Save" + "/RandomSeed.dat", JsonUtility.ToJson(Utils.UtilsClass.state));
    }

    public void SaveRandomSeedPowerStatus()
    {
        // Same for the power stream; the two files are written independently.
        File.WriteAllText(Application.persistentDataPath + "/Save/" + saveDataPack.currentSaveData.ToString() + "/Save" + "/RandomSeedPower.dat", JsonUtility.ToJson(Utils.UtilsClass.state_power));
    }

    //读取随机数状态 读取失败视为损坏
    private bool TryReadRandomState(string path, out UnityEngine.Random.State state)
    {
        try
        {
            // A read error or JSON that FromJson cannot parse becomes false with a default state,
            // and the caller then reseeds.
            state = JsonUtility.FromJson<UnityEngine.Random.State>(File.ReadAllText(path));
            return true;
        }
        catch (Exception)
        {
            state = default(UnityEngine.Random.State);
            return false;
        }
    }


    //创建存档
    public void CreateSaveData(int slot, string dataName)
    {
        // Overwrites whatever is in that slot, makes it current and persists the pack. slot must
        // be a valid index in saveDatas.
        saveDataPack.saveDatas[slot] = new SaveData(slot, dataName);
        saveDataPack.currentSaveData = slot;
        SavePermanentData();
    }

    //删除存档
    public void DeleteSaveData(int slot)
    {
        // The entry becomes null instead of being removed, so other slot indices don't shift. Both
        // folders are emptied but kept.
        saveDataPack.saveDatas[slot] = null;
        DelectDir(Application.persistentDataPath + "/Save/" + slot.ToString());
        DelectDir(Application.persistentDataPath + "/History/" + slot.ToString());
        SavePermanentData();
    }


    //删除历史
    public void DeleteHistory(int slot)
    {
        // Empties all history for the slot but keeps the slot folder.
        DelectDir(Application.persistentDataPath + "/History/" + slot.ToString());
    }

    //删除失败历史
    public void DeleteLoseHistory(int slot)
    {
        // Removes every history folder whose full path contains "Lose".
        DelectDirByCondition(Application.persistentDataPath + "/History/" + slot.ToString(),
            (fileName) => { if (fileName.Contains("Lose")) { return true; } else { return false; } });
    }

    //删除某条历史
    public void DeleteSingleHistory(int slot, string fileName)
    {
        // Removes one snapshot folder, including the folder itself.
        DelectDir(Application.persistentDataPath + "/History/" + slot.ToString() + "/" + fileName, true);
    }

    //删除当前卡槽主计划文件
    public void DeleteProcess()
    {
        // Clears the current slot's progress and seed files but keeps its history.
        DelectDir(Application.persistentDataPath + "/Save/" + saveDataPack.currentSaveData.ToString());
    }

    public void DeleteProcess(int index)
    {
        // Same, for an explicit slot index.
        DelectDir(Application.persistentDataPath + "/Save/" + index.ToString());
    }

    //获取与当前正在使用飞机对象ID相同的存档飞机对象数据
    public SaveDataShip GetCurrentSaveShipData()
    {
        // Returns null when no ship is loaded or the current slot is empty. Otherwise it looks up
        // the slot's ship entry by the loaded ship's save ID.
        if (ShipDatasManager.Instance().currentPlayerShipData == null) return null;

        SaveData saveData = saveDataPack.GetCurrentData();
        if (saveData == null) return null;
        return saveData.GetSaveDataShip(ShipDatasManager.Instance().currentPlayerShipData.GetSaveDataID());
    }

    //获取与当前正在使用飞行员ID相同的存档飞行员对象数据
    public SaveDataPilot GetCurrentSaveShipDataPilot()
    {
        // Looks up the current slot's pilot entry matching the loaded pilot's ID.
        return saveDataPack.GetCurrentData().GetSaveDataPilot(ShipDatasManager.Instance().currentPilotData.dataPilot.ID);
    }

    //获取账户累计等级
    public int GetSaveShipDataTotalLV()
    {
        // Reads totalLV from the current slot's data.
        return saveDataPack.GetCurrentData().totalLV;
    }

}
