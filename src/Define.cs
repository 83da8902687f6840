/*
 * Holds the game's fixed tuning numbers: grid cell size, animation and turn timings, shop prices,
 * experience and level caps, and camera sizes worked out from the screen. Most values are const or
 * static readonly, so they are fixed once Define is first used. timeScale, volume and globalLight
 * are plain static fields and can be reassigned at run time. DefineValue and SystemValue hold
 * further numbers as instance fields, reached through the single instances stored in defineValue
 * and systemValue.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Rendering;
public class Define
{
    public static readonly int deleteVer = 1;
    public static readonly int forceDeleteVer = 10;
    public const float cellSize = 1f;
    /// <summary>
    /// A second name for cellSize. Both are const, so callers get the value compiled in.
    /// </summary>
    public const float CELL_SIZE = cellSize;
    public static readonly bool gameMaster = false;
    public static readonly bool demo = false;
    /// <summary>
    /// halfCell is fixed at 0.5, while cellSizeCenterOffset follows cellSize. With cellSize 1 both
    /// are (0.5, 0.5, 0), but they would differ if cellSize changed.
    /// </summary>
    public static readonly Vector3 halfCell = new Vector3(0.5f, 0.5f, 0);
    public static readonly Vector3 cellSizeCenterOffset = new Vector3(cellSize / 2, cellSize / 2, 0);
    //敌方回合等多久播放船体动画
    public static readonly float AIInterval = 0.2f;
    public static readonly float MoveInterval = 0.5f;
    //飞船尾部离左侧距离
    public static readonly float refitLeftOffset = -11f * cellSize / 2;
    // 飞船整合左下角
    public static readonly Vector3 shipOrigin = new Vector3(refitLeftOffset, 0.25f, 0);
    //展品类-----------------
    public static readonly float shadowOffset = 0.012f;
    //飞船部分-----------
    public static readonly float shipDissolveTime = 1.9f;
    public static readonly float shipDestroyTime = 2.1f;
    #region 时停,游戏速度

    /// <summary>
    /// Not readonly: every Time.timeScale that TimeManager sets is multiplied by this value, so it
    /// works as a global speed factor.
    /// </summary>
    public static float timeScale = 1f;
    #endregion

    //商店
    public static readonly int whitePrice = 8;
    public static readonly int bluePrice = 12;
    public static readonly int purplePrice = 18;
    public static readonly int upgradePrice = 6;
    public static readonly int healPrice = 5;
    public static readonly int healHP = 5;
    public static readonly int powerLimit = 9;
    //事件
    public static readonly int choiceStarCoin = 3;
    //对话
    public static readonly float yellTime = 2.5f;
    //经验，飞船等级
    public static readonly int expLimit = 10;
    public static readonly int exp_normal = 2;
    public static readonly int exp_elit = 3;
    public static readonly int exp_boss = 4;
    public static readonly int exp_win = 5;
    public static readonly int shiplvLimit = 10;
    public static readonly int lvLimit = 70;

    public static readonly int difficultyLimit = 8;

    public static readonly int talentRollCountLimit = 3;

    //激光起删的等待时间
    public static readonly float laserStartDelay = 0.1f;

    public static readonly int[] randomTalentLimit = { 5, 10 };

    public static DefineValue defineValue = new DefineValue();

    public static SystemValue systemValue = new SystemValue();

    public static Volume volume;
    public static Light2D globalLight;

    public static float CameraSize()
    {
        // Scales 9.6 by the height/width ratio. At 1920x1080 this gives 9.6 × 1080 / 1920 = 5.4.
        return 9.6f * Screen.height / Screen.width;
    }
    public static float SizeScale()
    {
        // 16f / 9 keeps the division in floating point. At 16:9 the result is 1, and at 1024x768
        // it is about 1.333, so it grows as the screen gets taller relative to its width.
        return 16f / 9 * Screen.height / Screen.width;
    }
}

[System.Serializable]
public partial class DefineValue
{
    //飞船部分-------------------------
    public float shipDissolveTime = 1.3f;
    /// <summary>
    /// Separate from Define.shipDissolveTime (1.9); a caller gets 1.3 only when it reads
    /// Define.defineValue.shipDissolveTime.
    /// </summary>
    public float shipDestroyTime = 2.1f;

    //灯光部分-------------------------
    //设置/高光衰减时间
    public float hdrLightTurnCD = 0.2f;
    public float hdrLightTurnCoeffCD = 0.4f;
    //长期性Boss效果持续时间
    public float hdrLightBossBreed = 2.4f;
    public float hdrLightBossCollision = 1.8f;
    public float hdrLightBossExplosion = 3f;
    public float hdrLightBossFrostFire = 1.8f;
    public float hdrLightBossMirroring = 2.4f;
    public float hdrLightBossNetworking = 2.4f;
    public float hdrLightBossNetworking_capturing = 1f;
    public float hdrLightBossNuke = 2.4f;
    public float hdrLightBossRealization = 2.4f;
    public float hdrLightBossElectric = 1.2f;
    //长期性单位效果持续时间
    public float hdrLightUnitElectricHigh = 1.2f;
    public float hdrLightUnitFrost = 1.0f;
    public float hdrLightUnitCounter = 0.7f;
    public float hdrLightUnitCenter = 1.5f;
    public float hdrLightUnitBurn = 1.2f;
    public float hdrLightUnitBurn_attacking = 0.9f;
    //最大速度
    public float hdrLightSpeedChangerLimit = 10f;
    //最小速度
    public float hdrLightSpeedChangerMin = 0.2f;
}
[System.Serializable]
public partial class SystemValue
{
    public float cameraShockIntensity = 0.25f;
    public float maxVolume = 0.08f;
    public float louderVolume = 0.02f;
}
