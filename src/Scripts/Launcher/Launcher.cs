/*
 * Boots the game from one Awake call. It quits early when Steam will relaunch the game. Otherwise
 * it starts the shared managers, loads saved settings, shows the studio panel, and sets up audio,
 * background, UI control and dragging. It then picks the interface language and, if none is
 * stored, a graphics preset, keeping both in Define.systemValue. The order of calls here is the
 * order in which those singleton managers initialise.
 */
using Febucci.UI.Core;
using Lean.Localization;
using LitJson;
using Steamworks;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Utils;
using Application = UnityEngine.Application;

public class Launcher : MonoBehaviour
{
    private const uint SteamAppId = 0u;

    /// <summary>
    /// Maps each LeanLanguage child of CSVTranslateEditorLoad, by its position among the children,
    /// to that child's GameObject name. The saved languageIndex is a key into this map.
    /// </summary>
    public static Dictionary<int, string> languageDic = new Dictionary<int, string>();
    public Volume volume;
    public Light2D globalLight;

    [SerializeField]
    public LeanLocalization CSVTranslateEditorLoad;

    private void Awake()
    {
        // RestartAppIfNecessary returns true when Steam will start the game again itself, so this
        // copy quits before any manager is set up.
        if(SteamAPI.RestartAppIfNecessary(new AppId_t(SteamAppId)))
        {
            Application.Quit();
            return;
        }
        UtilsClass.Init();
        Singleton<JsonManager>.Instance().Init();
        Singleton<ScreenManager>.Instance().Init();

        UnityTypeBindings.Register();

        SingletonAutoMono<GameMasterManager>.Instance();

        // Saved data is loaded here, before the language and graphics steps below read and change
        // Define.systemValue.
        Singleton<SaveManager>.Instance().Init();
        Singleton<SaveManager>.Instance().LoadSystemData();
        Singleton<SaveManager>.Instance().LoadPermanentData();

        Singleton<UIManager>.Instance().ShowPanel<StudioPanel>(FilePath.studioPanel, UI_Layer.Overlay);

        Singleton<ShipDatasManager>.Instance().InitPlayerShipDatas();

        DontDestroyOnLoad(Camera.main);
        Define.volume = volume;
        Define.globalLight = globalLight;

        Singleton<AudioManager>.Instance().Init();
        Singleton<BackgroundManager>.Instance().Init();

        Singleton<UIControllerManager>.Instance().Init();

        List<LeanLanguage> langs = CSVTranslateEditorLoad.GetComponentsInChildren<LeanLanguage>().ToList();
        for (int i = 0; i < langs.Count; i++)
        {
            languageDic.Add(i, langs[i].gameObject.name);
        }

        // A saved index of -1, or one that is no longer a key, triggers detection from the OS
        // language. For example, if systemLanguage is English and the child at position 2 is named
        // "English", that language is set and 2 is stored.
        if (Define.systemValue.languageIndex == -1 || !languageDic.ContainsKey(Define.systemValue.languageIndex))
        {
            string langString = Application.systemLanguage.ToString();
            if (languageDic.ContainsValue(langString))
            {
                CSVTranslateEditorLoad.SetCurrentLanguage(langString);
                foreach (var item in languageDic)
                {
                    if (item.Value == langString)
                    {
                        Define.systemValue.languageIndex = item.Key;
                        break;
                    }
                }
            }
        }

        // If detection found no match, position 1 becomes the stored and active language.
        if (!languageDic.ContainsKey(Define.systemValue.languageIndex))
        {
            Define.systemValue.languageIndex = 1;
            LeanLocalization.SetCurrentLanguageAll(languageDic[1]);
        }
        else
        {
            LeanLocalization.SetCurrentLanguageAll(languageDic[Define.systemValue.languageIndex]);
        }

        Singleton<DragManager>.Instance().Init();

        if (Define.gameMaster)
        {
            CheckEncounterEventNull();
        }

        if (SteamManager.Initialized)
        {
            DebugLog.Log("SteamConnected : " + SteamFriends.GetPersonaName());
        }

        Debug.Log(SystemInfo.graphicsDeviceVendor);
        Debug.Log(SystemInfo.graphicsMemorySize);
        Debug.Log(SystemInfo.graphicsDeviceName);

        // -1 means no preset is stored yet; video memory is in megabytes. 2000 gives closeSomeVFX
        // 0 at 60 fps, and so does 3000 from vendor "Intel". 6000 from "Intel" only sets 60 fps.
        // Any other case sets closeSomeVFX 1 and keeps the frame rate.
        if (Define.systemValue.closeSomeVFX == -1)
        {
            if (SystemInfo.graphicsMemorySize < 2500)
            {
                Define.systemValue.closeSomeVFX = 0;
                Define.systemValue.targetFrameRate = 60;
            }
            else if (SystemInfo.graphicsMemorySize < 4000 && SystemInfo.graphicsDeviceVendor == "Intel")
            {
                Define.systemValue.closeSomeVFX = 0;
                Define.systemValue.targetFrameRate = 60;
            }
            else if (SystemInfo.graphicsDeviceVendor == "Intel")
            {
                Define.systemValue.targetFrameRate = 60;
            }
            else
            {
                Define.systemValue.closeSomeVFX = 1;
            }
        }

        Application.targetFrameRate = Define.systemValue.targetFrameRate;
        QualitySettings.vSyncCount = Define.systemValue.vSyncCount;

    }

    public static void InitLanguageIndexAndString()
    {

    }

    /// <summary>
    /// Logs, as an error, each encounter Des or OptionDes key for which GetTranslationText returns
    /// null.
    /// </summary>
    void CheckEncounterEventNull()
    {
        List<DataEncounterEvents> list = DataEncounterEventsManager.Instance().GetDataList();

        foreach (var item in list)
        {
            if (!string.IsNullOrEmpty(item.Des))
            {
                string text = LeanLocalization.GetTranslationText(item.Des);
                if (text == null)
                {
                    Debug.LogError(item.Des);
                }
            }

            if (!string.IsNullOrEmpty(item.OptionDes))
            {
                string text = LeanLocalization.GetTranslationText(item.OptionDes);
                if (text == null)
                {
                    Debug.LogError(item.OptionDes);
                }
            }
        }
    }
}
