/*
 * Shows a hover tooltip, or a given panel, for a UI element. Awake hooks PointEnter and PointExit
 * to whichever of SelectableExtension, ButtonExtension and ToggleExtension sit on the same object.
 * PointEnter either shows showGameObject, shows the tips at once, or starts a countdown that
 * Update runs until delay has passed. PointExit cancels the countdown and hides what was shown.
 * Hover picks the normal or centered tips prefab by textCenter, and translated decides whether des
 * goes through Refresh or RefreshTranslated.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 鼠标悬浮tips
/// </summary>
public class HoverTipsProperty : MonoBehaviour {
    //显示的文字
    [TextArea(4, 6)] public string des;
    //是否翻译
    public bool translated = false;
    //显示方向
    public ShowDir showDir = ShowDir.down;
    //是否是文本形式
    public bool textCenter = false;
    //tips宽度
    public float width = 325f;
    //直接显示常驻敌舰/装置/挂件详情ninpanel
    public BasePanel showGameObject;
    //延迟显示
    public float delay;
    //开启
    public bool isOn = true;

    /// <summary>
    /// Seconds since hovering started; only counted while startHover is set.
    /// </summary>
    float timeCount;
    bool startHover;

    SelectableExtension selectableExtension;
    ButtonExtension buttonExtension;
    ToggleExtension toggleExtension;
    private void Awake() {
        selectableExtension = GetComponent<SelectableExtension>();
        buttonExtension = GetComponent<ButtonExtension>();
        toggleExtension = GetComponent<ToggleExtension>();
        if (selectableExtension != null) {
            selectableExtension.AddPointEnter(PointEnter);
            selectableExtension.AddPointExit(PointExit);
        }
        if (buttonExtension != null) {
            buttonExtension.AddPointEnter(PointEnter);
            buttonExtension.AddPointExit(PointExit);
        }
        if (toggleExtension != null) {
            toggleExtension.AddPointEnter(PointEnter);
            toggleExtension.AddPointExit(PointExit);
        }
    }

    //重设描述
    public void SetDes(string text ,bool translated = false) {
        des = text;
        this.translated = translated; 
    }


    private void Update() {
        if (!startHover) {
            return;
        }

        // With a delay of 0.5 at 60 frames per second, Hover fires after about 30 frames. The flag
        // is then cleared, so Hover fires once per hover.
        if (delay > 0) {
            timeCount += Time.deltaTime;
            if (delay <= timeCount) {
                Hover();
                startHover = false;
                timeCount = 0;
            }
        }
    }

    /// <summary>
    /// uicompent悬浮
    /// </summary>
    void PointEnter() {
        if (!isOn) {
            return;
        }

        // Nothing happens when there is neither text nor a panel to show.
        if (string.IsNullOrEmpty(des) && showGameObject == null) {
            return;
        }
        
        //insteadof tips
        if (showGameObject != null) {
            // A set showGameObject takes precedence over the text: des is ignored and no delay
            // applies.
            showGameObject.Show();
            return;
        }

        //normal tips
        if (delay == 0) {
            Hover();
        } else {
            startHover = true;
        }
    }

    void Hover() {
        // The two branches differ only in the prefab path. PointExit hides the path chosen by the
        // same textCenter flag, so both must stay in step.
        if (!textCenter) {
            Singleton<UIManager>.Instance().ShowPanel<CommonTips>(FilePath.commonTips, UI_Layer.System, panel => {
                panel.Init(width, showDir, GetComponent<RectTransform>());
                if (!translated) {
                    panel.Refresh(this.transform, showDir, des);
                } else {
                    panel.RefreshTranslated(this.transform, showDir, des);
                }
            },false);
        } else {
            Singleton<UIManager>.Instance().ShowPanel<CommonTips>(FilePath.commonTipsCenter, UI_Layer.System, panel => {
                panel.Init(width, showDir, GetComponent<RectTransform>());
                if (!translated) {
                    panel.Refresh(this.transform, showDir, des);
                } else {
                    panel.RefreshTranslated(this.transform, showDir, des);
                }
            },false);
        }
    }

    /// <summary>
    /// uicompent悬浮退出
    /// </summary>
    void PointExit() {
        // Resetting here cancels a pending delayed Hover if the pointer leaves before the delay
        // has passed.
        startHover = false;
        timeCount = 0;
        //insteadof tips
        if (showGameObject != null) {
            showGameObject.Hide();
            return;
        }

        if (!textCenter) {
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTips);
        } else {
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTipsCenter);
        }
        
    }
}
