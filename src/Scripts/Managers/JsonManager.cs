/*
 * Stores game data as encrypted JSON files under the persistent data path, in three areas:
 * per-slot saves under Save/<slot>/Save, per-slot history snapshots under History/<slot>/<time>,
 * and slot-independent permanent data under Save/Data. Every save goes through JsonMapper and then
 * Write, which encrypts the text. Every load goes through Read, which decrypts the text and falls
 * back to the raw text. Init should run before any save or load, so that the data folder exists
 * and files from an older folder spelling are moved in. Permanent loads fall back through two
 * backup files before returning a new default object.
 */
using System.IO;
using UnityEngine;
using LitJson;
using LitJson.Extensions;
using Lean.Localization;
using UnityEngine.Events;

public class JsonManager : Singleton<JsonManager>
{
    public void Init()
    {
        string currentPath = Application.persistentDataPath;
        // originPath is the same path with the uppercase folder name replaced by the spaced
        // spelling; when the path does not contain it, the two strings are equal and no migration
        // runs.
        string originPath = currentPath.Replace("LONESTAR", "Lone Star");
        if (!Directory.Exists(currentPath))
        {
            Directory.CreateDirectory(currentPath);
        }

        if (originPath != currentPath && Directory.Exists(originPath))
        {
            MoveFilesAndFolders(originPath, currentPath);
        }
    }

    private void MoveFilesAndFolders(string sourcePath, string destinationPath)
    {
        // 移动所有文件
        foreach (var folder in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
        {
            // Every subfolder is created at the destination first, so File.Move below never
            // targets a missing directory; Replace maps a folder such as <src>/Save/1 to
            // <dst>/Save/1.
            Directory.CreateDirectory(folder.Replace(sourcePath, destinationPath));
        }

        // A file whose destination already exists stays in the source and is removed with it by
        // the recursive delete at the end, so the destination copy wins.
        foreach (var file in Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories))
        {
            string destFile = file.Replace(sourcePath, destinationPath);
            // 如果目标文件已存在则不覆盖
            if (!File.Exists(destFile))
                File.Move(file, destFile);
        }

        Directory.Delete(sourcePath, true);
    }

    /// <summary>
    /// 保存当前的游戏存档，存读档文件夹
    /// </summary>
    public void SaveData(object data, int slot, string fileName)
    {
        // Slot 2 and fileName "Player" give <persistent>/Save/2/Save/Player.json; the folder is
        // created on demand, and Write overwrites any existing file.
        string path = Application.persistentDataPath + "/Save/" + slot + "/Save";

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = path + "/" + fileName + ".json";

        string json = JsonMapper.ToJson(data);

        Write(path, json);
    }

    public T LoadData<T>(int slot, string fileName) where T : new()
    {
        string path = Application.persistentDataPath + "/Save/" + slot + "/Save" + "/" + fileName + ".json";

        // A missing file is not an error: the caller gets a freshly constructed T, which is why T
        // needs a parameterless constructor.
        if (!File.Exists(path))
        {
            return new T();
        }
        else
        {
            return Read<T>(path);
        }
    }

    /// <summary>
    /// 保存历史数据
    /// </summary>
    public void SaveDataToHistory(object data, int slot, string fileName, string time)
    {
        // The time string names the snapshot folder, so each distinct time value gets its own
        // folder beside earlier ones.
        string path = Application.persistentDataPath + "/History/" + slot + "/" + time;

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = path + "/" + fileName + ".json";

        string json = JsonMapper.ToJson(data);

        Write(path, json);
    }
    /// <summary>
    /// 打胜仗的时候会判断是不是第一次打咋们的那个世界boss，是的话打包整个文件夹
    /// </summary>
    public void MoveHistorySaveDataFirstWinToWin(int slot, string dirName)
    {
        // Only a folder name made of exactly five underscore-separated parts is renamed, such as
        // "a_b_c_d_e"; a name that already ends in "_over" has six parts and is skipped, so a
        // folder is not renamed twice.
        if (dirName.Split("_").Length != 5)
        {
            return;
        }
        string path = Application.persistentDataPath + "/History/" + slot + "/";
        string targetDirName = dirName + "_over";
        // Any earlier folder with the target name is deleted first, because Directory.Move throws
        // when the destination exists.
        if (Directory.Exists(path + targetDirName))
        {
            Directory.Delete(path + targetDirName, true);
        }
        Directory.Move(path + dirName, path + targetDirName);
    }

    public T LoadDataFromHistory<T>(int slot, string fileName, string time) where T : new()
    {
        string path = Application.persistentDataPath + "/History/" + slot + "/" + time + "/" + fileName + ".json";

        if (!File.Exists(path))
        {
            return new T();
        }
        else
        {
            return Read<T>(path);
        }
    }

    /// <summary>
    /// 保存永久数据
    /// </summary>
    public void SavePermanentData(object data, string fileName)
    {
        string path = Application.persistentDataPath + "/Save/Data";

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = path + "/" + fileName + ".json";

        string json = JsonMapper.ToJson(data);

        Write(path, json);
    }

    private T BackUpLoad<T>(string fileName) where T : new()
    {
        // First fallback: <fileName>backup.json, stored beside the main file in Save/Data.
        string path = Application.persistentDataPath + "/Save/Data" + "/" + fileName + "backup" + ".json";

        if (File.Exists(path))
        {
            // The panel is requested before the read, so the player is told a backup is in use
            // even if that read then fails.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("Launcher/SaveErrorSaveBackUp"));
            });
            try
            {
                T load = Read<T>(path);

                // A readable backup is written back as the main file, so the next load no longer
                // needs the fallback.
                SavePermanentData(load, fileName);
                return load;
            }
            catch (System.Exception)
            {
                return BackUpLoadLocal<T>(fileName);
            }


        }
        else
        {
            return BackUpLoadLocal<T>(fileName);
        }
    }

    private T BackUpLoadLocal<T>(string fileName) where T : new()
    {
        // Last fallback: <fileName>backuplocal.json in the History folder. If it is missing or
        // unreadable, a new default T is returned, so a bad file here ends in defaults rather than
        // an exception.
        string path = Application.persistentDataPath + "/History" + "/" + fileName + "backuplocal" + ".json";

        if (File.Exists(path))
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("Launcher/SaveErrorSaveBackUp"));
            });
            try
            {
                T load = Read<T>(path);

                SavePermanentData(load, fileName);
                return load;
            }
            catch (System.Exception)
            {
                return new T();
            }


        }
        else
        {
            return new T();
        }
    }

    /// <summary>
    /// 取出永久数据
    /// </summary>
    public T LoadPermanentData<T>(string fileName) where T : new()
    {
        string path = Application.persistentDataPath + "/Save/Data" + "/" + fileName + ".json";

        if (!File.Exists(path))
        {
            T load = BackUpLoad<T>(fileName);

            return load;
        }
        else
        {
            // A missing main file and an unreadable one (any exception from reading, decrypting or
            // parsing) both lead into the same backup chain.
            try
            {
                T load = Read<T>(path);
                return load;
            }
            catch (System.Exception)
            {
                return BackUpLoad<T>(fileName);
            }
        }
    }

    /// <summary>
    /// 保存永久数据
    /// </summary>
    public void SavePermanentDataToLocal(object data, string fileName)
    {
        // Writes History/<fileName>.json, outside any slot folder.
        string path = Application.persistentDataPath + "/History";

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = path + "/" + fileName + ".json";

        string json = JsonMapper.ToJson(data);

        Write(path, json);
    }

    private void Write(string path, string json)
    {
        // Every file written by this class goes through this method, so all of them are stored
        // encrypted.
        File.WriteAllText(path, Encr(json));
    }

    private T Read<T>(string path)
    {
        string json = File.ReadAllText(path);

        string json2 = Decr(json);
        // If decryption gives null or empty text, the stored text is parsed as it is, which lets
        // plain JSON files still load.
        if (string.IsNullOrEmpty(json2))
        {
            json2 = json;
        }

        return JsonMapper.ToObject<T>(json2);
    }

    string Encr(string json)
    {
        return EncryptionTool.EncryptString(json, "777");
    }

    string Decr(string json)
    {
        return EncryptionTool.DecryptString(json, "777");
    }

}
