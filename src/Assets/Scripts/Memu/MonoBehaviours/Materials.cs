/*
 * Loads materials through ResourcesManager and animates one float or color property of a material
 * with DOTween. Each tween animates a captured local value and writes it to the material on every
 * update, then calls the optional callback when it finishes.
 */
using UnityEngine;
using DG.Tweening;
using System;
public static class Materials
{
    public  static Material GetMaterial(string materialPath) {
        return ResourcesManager.Instance().Load<Material>(materialPath);
    }
    public static Material CreateMaterial(string materialPath)
    {
        // Returns a copy built from the loaded asset, so property changes affect only this copy
        // and not the shared material that GetMaterial returns.
        return new Material(ResourcesManager.Instance().Load<Material>(materialPath));
    }

    public static void SetFloat(Material material, string propertyName, float startValue, float endValue = 1, float time = 1, Ease ease = Ease.Linear, Action callback = null)
    {
        float value = startValue;
        DOTween.To(()=> value, end => value = end, endValue, time)
        .SetEase(ease)
        .OnUpdate(()=>material.SetFloat(propertyName,value))
        .OnComplete(()=>{
            callback?.Invoke();
        });
    }
    public static void SetColor(Material material, string propertyName, Color startValue, Color endValue, float time, Ease ease = Ease.Linear, Action callback = null)
    {
        Color value = startValue;
        DOTween.To(()=> value, end => value = end, endValue, time)
        .SetEase(ease)
        .OnUpdate(()=>material.SetColor(propertyName,value))
        .OnComplete(()=>{
            callback?.Invoke();
        });
    }
}
