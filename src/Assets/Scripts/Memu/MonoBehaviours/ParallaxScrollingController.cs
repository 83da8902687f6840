/*
 * Drives a speed-up effect across several ParallaxScrolling layers and VisualEffect objects. dic
 * holds each layer's base speed, and StartWarp and SwitchWarp tween a value and set each layer's
 * speed to base times (1 + value/time * addSpeedScale). Update rescales the transform by
 * Define.SizeScale when the screen size differs from width and height.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.VFX;

public class ParallaxScrollingController : MonoBehaviour
{
    public List<ParallaxScrolling> list = new List<ParallaxScrolling>();
    public List<VisualEffect> flyings = new List<VisualEffect>();
    private Dictionary<ParallaxScrolling,float> dic = new Dictionary<ParallaxScrolling, float>();
    private Tween tween;
    private int width;
    private int height;
    private float addSpeedScale = 200;
    public Color lightColor = Color.white;
    private Vector3 initScale;
    void Awake()
    {
        initScale = transform.localScale;
        dic.Clear();
        foreach (var item in list){
            dic.Add(item,item.speed);
        }
    }
    void Update()
    {
        if (Screen.width != width || Screen.height != height){
            float scale = Define.SizeScale();
            transform.localScale = initScale * scale;
        }
    }
    void OnDisable()
    {
        foreach (var item in list){
            item.speed = item.initSpeed;
        }
        foreach (var item in flyings)
        {
            item.SetBool("Open", true);
        }
    }
    /// <summary>
    /// Rebuilds dic from initSpeed and ramps value from 0 to time with InCubic. With time 2, value
    /// 1 gives 1 + 0.5*200 = 101 times the base speed, and the end gives 201. The flyings shift
    /// left by 15 per unit of value, then reset and reopen when the tween completes. time must be
    /// above zero because value is divided by it.
    /// </summary>
    public void StartWarp(float time)
    {
        dic.Clear();
        foreach (var item in list){
            item.speed = item.initSpeed;
            dic.Add(item,item.speed);
        }
        foreach (var item in flyings)
        {
            item.SetBool("Open", false);
        }
        float value = 0;
        tween = DOTween.To(()=> value, end => value = end, time, time).OnUpdate(() => {
            foreach(var item in flyings){
                item.transform.localPosition = new Vector3(value * -15, 0, 0);
            }
            foreach (var item in dic)
            {
                item.Key.speed = item.Value * (1 + (value / time) * addSpeedScale);
            }
        }).SetEase(Ease.InCubic).OnComplete(() => {
            foreach (var item in flyings)
            {
                item.transform.localPosition = Vector3.zero;
            }
            foreach (var item in flyings)
            {
                item.SetBool("Open", true);
            }
        });
    }
    /// <summary>
    /// Kill(false) stops the running tween without firing its OnComplete. value then falls from
    /// time to 0, so speeds go from 201 times the base back to the base.
    /// </summary>
    public void SwitchWarp(float time){
        if (tween != null){
            tween.Kill(false);
        }
        float value = time;
        tween = DOTween.To(()=> value, end => value = end, 0, time).OnUpdate(() => {
            foreach (var item in dic)
            {
                item.Key.speed = item.Value * (1 + (value / time) * addSpeedScale);
            }
        }).SetEase(Ease.InCubic);
    }

}
