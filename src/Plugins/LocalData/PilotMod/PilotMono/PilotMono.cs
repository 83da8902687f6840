/*
 * Base class for pilot monologues. Init stores the pilot and ship data, sets up the normal skill,
 * and hooks an update tick, a process-start flag, a delayed opening line and button clicks.
 * Subclasses override OnInitSay and WaitNoInput and call Say. Every Say overload ends in SayBase,
 * which shows the text on the top-layer MonologuePanel and then blocks further lines for a
 * cooldown. RemoveListener undoes each registration that Init made.
 */
using LitJson.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Lean.Localization;

public class PilotMono : BattleSkill
{
    [JsonIgnore] float interval = 6f;
    /// <summary>
    /// Idle prompt timing: the first prompt comes after 45 s without clicks, each later one waits
    /// 10 s longer, and the wait is capped at 90 s.
    /// </summary>
    float noInputInterval = 45f;
    float noInputIntervalAdd = 10f;
    float noInputIntervalLimit = 90f;
    /// <summary>
    /// Scratch value for subclasses; this base class never reads it.
    /// </summary>
    public int count;
    [JsonIgnore] public PlayerPilotData playerPilotData;
    float time;
    public bool inited;
    bool monoLock;
    float noInputTime;

    public virtual void Init(PlayerPilotData playerPilotData, ShipData shipData)
    {
        this.playerPilotData = playerPilotData;
        this.shipData = shipData;

        InitNormalSkill();

        monoLock = false;
        Singleton<MonoManager>.Instance().AddUpdateListener(Update);

        Singleton<EventCenter>.Instance().AddEventListener(EventName.startProcess, Init);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startInitProcess, InitSay);
        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, Click);
    }

    public virtual void RemoveListener()
    {
        RemoveNormalSkill();

        Singleton<MonoManager>.Instance().RemoveUpdateListener(Update);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcess, Init);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startInitProcess, InitSay);
        Singleton<EventCenter>.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, Click);
    }

    void Update()
    {
        // While the refit controller is absent, neither the idle timer nor the cooldown advances,
        // so both freeze.
        if (ShipRefitController.shipRefitController == null)
        {
            return;
        }

        noInputTime += Time.deltaTime;
        if (noInputTime >= noInputInterval)
        {
            // The wait grows before the timer resets, so the waits run 45, 55, 65, 75 and 85, then
            // 90 every time after. Clicks reset only noInputTime, not this growth.
            noInputInterval += noInputIntervalAdd;
            if (noInputInterval >= noInputIntervalLimit)
            {
                noInputInterval = noInputIntervalLimit;
            }
            noInputTime = 0;
            WaitNoInput();
        }

        // While locked, time counts up. After 6 s the lock lifts and time returns to 0 for the
        // next line.
        if (monoLock)
        {
            time += Time.deltaTime;
            if (time >= interval)
            {
                time = 0;
                monoLock = false;
            }
        }
    }
    /// <summary>
    /// Bound to startProcess. Until it runs, SayBase drops every line, including the delayed
    /// opening one.
    /// </summary>
    void Init()
    {
        inited = true;
    }

    //必须加延迟，在init。first会读取PurchasedDataPack，classicpack（可能有注册不充分报错！！！？？？）
    void InitSay()//Init前调用，因为这个不会调用其他监听器
    {
        monoLock = false;
        Singleton<MonoManager>.Instance().StartCoroutine(InitSayDelay());
    }

    System.Collections.IEnumerator InitSayDelay()
    {
        yield return StaticTool.WaitForSeconds(0.5f, false);
        OnInitSay();
    }

    protected virtual void OnInitSay()
    {
    }

    void Click(ButtonExtension buttonExtension)
    {
        noInputTime = 0;
    }

    protected virtual void WaitNoInput()
    {
    }

    protected void Say(params string[] strings)
    {
        if(strings.Length==0)
        {
            return;
        }
        Say(Utils.UtilsClass.SystemGetRandom(strings.ToList()));
    }

    public void Say(string say)
    {
        SayBase(LeanLocalization.GetTranslationText(say));
    }

    protected void Say(bool translated, string say)
    {
        if (string.IsNullOrEmpty(say))
        {
            return;
        }

        SayBase(say);
    }

    /// <summary>
    /// Drops the line when locked, before startProcess has run, when the text is empty, or when the
    /// pilot monologue setting is off. Otherwise it sets the lock before showing the panel, so
    /// lines arriving during the 6 s cooldown are discarded, not queued.
    /// </summary>
    protected void SayBase(string translated)
    {
        if (monoLock)
        {
            return;
        }

        if (!inited)
        {
            return;
        }

        if (string.IsNullOrEmpty(translated))
        {
            return;
        }

        if (!Define.systemValue.pilotMonoOn)
        {
            return;
        }

        monoLock = true;

        void ShowLoadPanelCallBack(MonologuePanel panel)
        {
            panel.ShowMonologue(translated);
        }

        Singleton<UIManager>.Instance().ShowPanel<MonologuePanel>(FilePath.monologuePanel, UI_Layer.Top, ShowLoadPanelCallBack, false);
    }
}
