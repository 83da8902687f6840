/*
 * 判断是否某只船处于运载船队名单中
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class OC_ShipLimit : OptionContent
{
    /// <summary>
    /// 对剧情文本进行变换，此时进行options的替换
    /// </summary>
    /// <param name="des">当前剧情文本</param>
    public override void OnOptionInit(ref string des)
    {
        // The base text replacement runs first, then the whole args array goes to the inherited
        // CheckShip.
        base.OnOptionInit(ref des);
        CheckShip(args);
    }
}
