/*
 * Plays a fade-to-black transition around a callback. Init stores the timings, activates the block
 * panel and starts fading the image from transparent to opaque black. When that fade completes,
 * Loading hides an open ESC panel, runs the callback and schedules EndLoad after the hold time.
 * EndLoad deactivates the block panel and fades back to transparent, then hides this panel. The
 * block panel's active state works as a busy flag, so Init calls are ignored from the start of a
 * transition until EndLoad.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class LoadPanel : BasePanel, IHideIgnore
{
    UnityAction callback;

    float lerpTimeStart;
    float lerpTimeEnd;
    float loadTime;
    float endDelay;
    Image image;
    Tween alphaTween;

    public BlockPanel blockPanel;

    public void Init(UnityAction callback, float fadeIn = 0.4f, float fadeOut = 0.3f, float holdOn = 0.2f, float endDelay = 0f)
    {
        if (blockPanel.gameObject.activeSelf)
        {
            return;
        }
        this.callback = callback;
        this.lerpTimeStart = fadeIn;
        this.lerpTimeEnd = fadeOut;
        loadTime = holdOn;
        this.endDelay = endDelay;
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        GetComponent<Canvas>().sortingLayerName = "UIEffect";
        blockPanel.gameObject.SetActive(true);
        StartLoad();
    }

    private void StartLoad()
    {
        image.color = new Color(Color.black.r, Color.black.g, Color.black.b, 0);
        // Kill any running fade first so an earlier tween cannot keep changing the color alongside
        // the new one.
        alphaTween?.Kill();
        alphaTween = image.DOColor(Color.black, lerpTimeStart).OnComplete(delegate
        {
            Loading();
        });
    }

    private void Loading()
    {
        var escPanel = Singleton<UIManager>.Instance().GetPanel<ESCPanel>(FilePath.escPanel);
        if (escPanel != null && escPanel.gameObject.activeInHierarchy)
        {
            escPanel.Hide();
        }
        if (callback != null)
        {
            callback.Invoke();
        }
        // Invoke looks the method up by its name string, so renaming EndLoad would silently stop
        // the fade-out.
        Invoke("EndLoad", loadTime);
    }

    private void EndLoad()
    {
        blockPanel.gameObject.SetActive(false);
        alphaTween = image.DOColor(new Color(Color.black.r, Color.black.g, Color.black.b, 0), lerpTimeEnd).SetDelay(endDelay).SetEase(Ease.OutQuint).OnComplete(() =>
        {
            Hide();
        });
    }


}
