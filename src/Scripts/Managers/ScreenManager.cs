/*
 * Keeps a fixed list of supported resolutions and makes sure the game window uses one of them.
 * Init fills the list from largest to smallest, then runs InitCheckResolution. That check leaves
 * the screen alone when the monitor or window size is already listed, and otherwise switches to a
 * listed size in windowed mode. Index 2, 1920x1080, is the fallback for indexes past the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ScreenSet
{
    public int width { get; private set; }
    public int height { get; private set; }
    public float ratio { get; private set; }

    public ScreenSet(int width, int height)
    {
        this.width = width;
        this.height = height;
        // 1920x1080 and 1280x720 divide to the same float, while 1366x768 does not, so only exact
        // aspect matches compare equal.
        this.ratio = (float)width / (float)height;
    }
}

public class ScreenManager : Singleton<ScreenManager>
{
    private List<ScreenSet> screenSets = new List<ScreenSet>();

    public void Init()
    {
        screenSets.Add(new ScreenSet(3840, 2160));
        screenSets.Add(new ScreenSet(2560, 1440));
        screenSets.Add(new ScreenSet(1920, 1080));
        screenSets.Add(new ScreenSet(1680, 1050));
        screenSets.Add(new ScreenSet(1600, 900));
        screenSets.Add(new ScreenSet(1366, 768));
        screenSets.Add(new ScreenSet(1280, 960));
        screenSets.Add(new ScreenSet(1280, 800));
        screenSets.Add(new ScreenSet(1280, 720));
        screenSets.Add(new ScreenSet(1024, 768));
        screenSets.Add(new ScreenSet(800, 600));

        InitCheckResolution();
    }

    /// <summary>
    /// Returns whether the size is listed, and passes the index of the first match to the callback
    /// when one is given.
    /// </summary>
    public bool CheckAction(int checkWidth, int checkHeight, System.Action<int> actionIndex)
    {
        for (int i = 0; i < screenSets.Count; i++)
        {
            if (checkWidth == screenSets[i].width && checkHeight == screenSets[i].height)
            {
                if (actionIndex != null)
                {
                    actionIndex(i);
                }
                return true;
            }
        }
        return false;
    }

    public void SetResolution(int index)
    {
        if (screenSets.Count <= index)
        {
            index = 2;
        }
        // Keeps the current full-screen mode, then rechecks against the list.
        Screen.SetResolution(screenSets[index].width, screenSets[index].height, Screen.fullScreenMode);

        InitCheckResolution();
    }

    public void SetResolutionWindowed(int index)
    {
        if (screenSets.Count <= index)
        {
            index = 2;
        }

        //窗口模式
        Screen.SetResolution(screenSets[index].width, screenSets[index].height, FullScreenMode.Windowed);
    }

    public void InitCheckResolution()
    {
        bool hasCurrent = CheckAction(Screen.currentResolution.width, Screen.currentResolution.height, null);

        if (!hasCurrent)
        {
            bool hasRes = CheckAction(Screen.width, Screen.height, null);

            // A listed window size that fits the monitor is kept.
            if (hasRes && Screen.width <= Screen.currentResolution.width && Screen.height <= Screen.currentResolution.height)
            {
                return;
            }

            float currentRatio = (float)Screen.currentResolution.width / (float)Screen.currentResolution.height;
            for (int i = 0; i < screenSets.Count; i++)
            {
                // The list runs large to small, so the first hit is the biggest fitting size. A
                // 1920x1200 monitor has ratio 1.6 and gets 1680x1050 windowed.
                if (screenSets[i].width <= Screen.currentResolution.width && screenSets[i].height <= Screen.currentResolution.height
                    && screenSets[i].ratio == currentRatio)
                {
                    SetResolutionWindowed(i);
                    return;
                }
            }

            for (int i = 0; i < screenSets.Count; i++)
            {
                if (screenSets[i].width <= Screen.currentResolution.width && screenSets[i].height <= Screen.currentResolution.height)
                {
                    SetResolutionWindowed(i);
                    return;
                }
            }
            // Reached only when even 800x600 exceeds the monitor.
            SetResolutionWindowed(2);
        }
    }
}
