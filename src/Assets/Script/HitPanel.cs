/*
 * Flashes the attached Image in a colour. It fades in to alpha, holds for hitTime, fades out and
 * then hides the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HitPanel : BasePanel {
    float lerpTime = 0.25f;
    Color color;
    float alpha = 0.5f;
    float hitTime;
    Image image;
    public void Init(Color color , float alpha = 1f ,float time = 0.5f) {
        this.color = color;
        hitTime = time;
        this.alpha = alpha;
        if (image == null) {
            image = GetComponent<Image>();
        }
        StartHit();
    }

    void StartHit() {
        // Killing the running tween stops an earlier flash from hiding the panel partway through
        // this one.
        if (tween != null) {
            tween.Kill();
        }
        image.color = new Color(color.r, color.g, color.b, 0f);
        tween = image.DOColor(new Color(color.r, color.g, color.b, alpha), lerpTime).OnComplete(() => {
            // With the defaults, the flash lasts 0.25 + 0.5 + 0.25 = 1 second.
            tween = image.DOColor(new Color(color.r, color.g, color.b, 0f), lerpTime).SetDelay(hitTime).OnComplete(() => {
                tween = null;
                Hide();
            });
        });
    }
}
