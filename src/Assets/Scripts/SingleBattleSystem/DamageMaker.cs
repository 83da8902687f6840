/*
 * Carries one hit: a target, a caster and an amount. Damage applies the amount through
 * target.TakeDamage. Without an owning BattleResultInfo the hit is direct: it passes true, and the
 * bool overload also fires EventName.directlyDamage. With an owning row it passes false. Both
 * overloads can show an explosion, a sound and a floating number near the hit point, and Refresh
 * lets one instance be reused with breakCount reset to 1.
 */
using DG.Tweening;
using UnityEngine;
using Utils;
/// <summary>
/// 伤害制作器
/// </summary>
public class DamageMaker
{
    public ShipController target
    {
        get; private set;
    }
    public ShipController caster
    {
        get; private set;
    }
    public int damage
    {
        get; private set;
    }
    /// <summary>
    /// 突破次数
    /// </summary>
    public int breakCount = 1;
    /// <summary>
    /// Holds the value returned by the last TakeDamage call; it is reset to 0 at the start of each
    /// Damage call.
    /// </summary>
    public int result;

    public BattleResultInfo battleResultInfo
    {
        get; private set;
    }
    public DamageMaker(ShipController target, ShipController caster, int damage, BattleResultInfo battleResultInfo=null)
    {
        this.target = target;
        this.caster = caster;
        this.damage = damage;
        this.battleResultInfo = battleResultInfo;
        breakCount = 1;
    }
    /// <summary>
    /// 刷新信息和突破次数为1
    /// </summary>
    /// <param name="target"></param>
    /// <param name="caster"></param>
    /// <param name="damage"></param>
    public void Refresh(ShipController target, ShipController caster, int damage)
    {
        this.target = target;
        this.caster = caster;
        this.damage = damage;
        breakCount = 1;
    }
    /// <summary>
    /// 刷新伤害信息
    /// </summary>
    /// <param name="damage"></param>
    public void SetDamage(int damage)
    {
        this.damage = damage;
    }
    /// <summary>
    /// 触发伤害，并显示特效
    /// </summary>
    /// <param name="effect"></param>
    /// <returns></returns>
    public int Damage(bool effect = true)
    {
        result = 0;
        if (battleResultInfo == null)
        {//不在自动放置的条件下
            // The event fires after TakeDamage, so listeners can read `result`.
            result = target.TakeDamage(damage, true);
            //处理伤害前后事件
            EventCenter.Instance().EventTrigger<DamageMaker>(EventName.directlyDamage, this);
        }
        else
        {//不显示混乱
            result = target.TakeDamage(damage, false);
        }
        if (effect)
        {
            //设置位置为目标格中心
            Vector3 target_pos = target.transform.position + Define.halfCell;
            //显示爆炸效果
            DamagePosRandom(target_pos, result);
        }
        return result;
    }
    /// <summary>
    /// 设置世界点伤害
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int Damage(Vector3 pos)
    {
        // Unlike the bool overload, this one never fires the directlyDamage event and always shows
        // effects at the given point.
        result = 0;
        if (battleResultInfo == null)
        {//不在自动放置的条件下
            result = target.TakeDamage(damage, true);
        }
        else
        {//不显示混乱
            result = target.TakeDamage(damage, false);
        }
        DamagePosRandom(pos, result);
        return result;
    }
    /// <summary>
    /// 在世界点周围随机生成动画
    /// </summary>
    /// <param name="basePos"></param>
    /// <param name="result"></param>
    private void DamagePosRandom(Vector3 basePos, int result)
    {
        //在周围一小格随机设置位置
        float x = UtilsClass.SystemRandom(-.65f, .65f);
        // x and y scatter the hit point within ±0.65; z is not added to the position and only
        // tilts the floating number's drift direction.
        float y = UtilsClass.SystemRandom(-.65f, .65f);
        float z = UtilsClass.SystemRandom(-.15f, .15f);
        basePos = basePos + new Vector3(x, y, 0);

        UIManager.Instance().ScreenEffectRandomPosByCenter(basePos + Define.halfCell, "UI_Explosion", 3f);
        PlaySound();
        // TakeDamage's return value is shown negated.
        UIManager.Instance().CreateFlow((-result).ToString(), FilePath.damageFlow, basePos, Vector3.up + new Vector3(z, 0, 0), 2.25f, 1.5f, .75f, Ease.OutQuart);
    }
    /// <summary>
    /// One AudioSource shared by every DamageMaker, loaded on the first PlaySound call.
    /// </summary>
    public static AudioSource explosionSound;
    private void PlaySound()
    {
        if (explosionSound == null)
        {
            explosionSound = AudioManager.Instance().LoadSound(FilePath.sound + "Beam/Explosion_3", false);
        }
        // A sound that is still playing is stopped so the next hit restarts it from the beginning.
        if (explosionSound.isPlaying)
        {
            explosionSound.Stop();
        }
        explosionSound.Play();
    }
}
