/*
 * Kills registered tweens, plus any tweens targeting this transform, when the object is destroyed,
 * without completing them.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class DotweenDestroyKiller : MonoBehaviour
{
    List<Tween> tweens = new List<Tween>();

    public void AddTween(Tween tween)
    {
        tweens.Add(tween);
    }

    private void OnDestroy()
    {
        foreach(var tween in tweens)
        {
            if (tween != null) tween.Kill(false);
        }

        transform.DOKill(false);
    }
}
