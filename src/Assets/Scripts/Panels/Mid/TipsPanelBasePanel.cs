/*
 * Hosts tip popups. Each InitTipsPanel overload gets a tip object from ResourcesManager: the
 * no-title prefab for single-string overloads, the full one when a description is passed. It
 * parents the object here and hands the strings, with the translated flag where given, to
 * TipsPanel.Init before showing it. Show moves the panel off-screen to x 2000, then holds it there
 * with the vertical layout off until the end of the frame before moving it back to x 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TipsPanelBasePanel : BasePanel
{
    public VerticalLayoutGroup vertical;

    public void InitTipsPanel(string title)
    {
        GameObject tips = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tipsPanelNoTitle);
        // Passing false keeps the tip's local position and scale relative to this panel instead of
        // its world placement.
        tips.transform.SetParent(transform, false);
        TipsPanel panel = tips.GetComponent<TipsPanel>();
        panel.Init(title);
        panel.Show();
    }

    public void InitTipsPanel(string title, string des)
    {
        GameObject tips = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tipsPanel);
        tips.transform.SetParent(transform, false);
        TipsPanel panel = tips.GetComponent<TipsPanel>();
        panel.Init(title, des);
        panel.Show();
    }

    public void InitTipsPanel(bool translated, string title, string des)
    {
        GameObject tips = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tipsPanel);
        tips.transform.SetParent(transform, false);
        TipsPanel panel = tips.GetComponent<TipsPanel>();
        panel.Init(translated, title, des);
        panel.Show();
    }

    public void InitTipsPanel(bool translated, string title)
    {
        GameObject tips = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tipsPanelNoTitle);
        tips.transform.SetParent(transform, false);
        TipsPanel panel = tips.GetComponent<TipsPanel>();
        panel.Init(translated, title);
        panel.Show();
    }

    public override void Show()
    {
        base.Show();
        transform.localPosition = new Vector3(2000, transform.localPosition.y, transform.localPosition.z);
        // A coroutine can't start on an inactive object, so in that case the panel stays at x 2000
        // until Show runs again while active.
        if (gameObject.activeSelf)
        {
            StartCoroutine(Delay());
        }
    }

    private IEnumerator Delay()
    {
        vertical.enabled = false;
        // The panel waits off-screen, with layout off, until the end of this frame, then returns
        // to x 0 and the layout group resumes.
        yield return StaticTool.waitForEndOfFrame;
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        vertical.enabled = true;
    }
}
