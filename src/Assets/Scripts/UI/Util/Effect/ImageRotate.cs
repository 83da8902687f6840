/*
 * Spins an Image forever: each loop adds target to the local rotation over time seconds. With
 * Incremental loops, the default (0, 0, 180) with time 1 keeps turning half a revolution per
 * second instead of bouncing back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Image旋转效果
/// </summary>
public class ImageRotate : MonoBehaviour
{
    public Image image;
    public Vector3 target = new Vector3(0, 0, 180);
    public float time;
    public LoopType loopType = LoopType.Incremental;
    private Tween tween;
    void OnEnable()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        tween = image.transform.DORotate(target, time, RotateMode.LocalAxisAdd).SetLoops(-1, loopType).SetEase(Ease.Linear);
    }

    private void OnDisable()
    {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }
    }

    private void OnDestroy()
    {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }
    }
}
