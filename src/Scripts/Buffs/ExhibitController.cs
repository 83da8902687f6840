/*
 * Drives a buff icon: an Image plus a TextMeshPro label that can show the buff's count. Init binds
 * a buff and an optional sprite. SetNum and SetNumPreview update the number and play UIManager pop
 * effects only when the value changes. Disabling or destroying the object kills every running
 * tween.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using KoganeUnityLib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ExhibitController;

/// <summary>
/// 展示状态下的控制器
/// </summary>
public class ExhibitController : MonoBehaviour
{


    public Image image;

    public TextMeshProUGUI text;

    public Buff buff;

    private void Awake()
    {
        // The image comes from this object, and the label from the first TextMeshProUGUI on it or
        // its children.
        image = GetComponent<Image>();
        text = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void Init(Buff buff, Sprite sprite)
    {
        this.buff = buff;

        // A null sprite keeps the sprite the Image already has.
        if (sprite != null)
            image.sprite = sprite;

        if (buff.showNum)
        {
            text.gameObject.SetActive(true);
            SetNum(buff.count.Value);
        }
        else
        {
            text.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Resetting the cached number makes the first SetNum after hiding see a change and replay
        // the effect.
        num = -100;
    }

    public void ShowText()
    {
        text.gameObject.SetActive(true);
    }

    public void HideText()
    {
        text.gameObject.SetActive(false);
    }

    private int num;             //数字相同则不执行特效，主要为了preview优化
    private Tween numTween;      //数字tween动画
    private Tween imageTween;    //图片tween动画

    public void SetNum(int val)
    {
        // The effect plays only on a change: setting 4 twice animates once.
        if (val != num)
        {
            AniTween();
        }
        num = val;
        text.text = num.ToString();
    }

    public void AniTween()
    {
        numTween = UIManager.Instance().TextEffectIn(text.gameObject, 2f, 0.5f);
        imageTween = UIManager.Instance().ImageEffectIn(image, 2f);
    }

    public void SetNumPreview(int val)
    {
        // Running effects are killed before new ones start, so fast preview updates restart the
        // animation instead of stacking tweens.
        if (val != num)
        {
            //停止旧特效
            numTween?.Kill();
            imageTween?.Kill();
            //新特效
            numTween = UIManager.Instance().TextEffectIn(text.gameObject, 2f, 0.5f);
            imageTween = UIManager.Instance().ImageEffectIn(image, 2f);
        }
        num = val;

        text.text = num.ToString();
    }

    public void SetText(string stringText)
    {
        text.text = stringText;
    }

    public void DestroySelf()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    #region 删除
    private void OnDisable()
    {
        //清除特效
        numTween?.Kill();
        imageTween?.Kill();

        if (image != null)
            image.transform.DOKill();

        if (text != null)
            text.transform.DOKill();

        this.transform.DOKill();
    }

    private void OnDestroy()
    {
        //清除特效
        numTween?.Kill();
        imageTween?.Kill();

        if (image != null)
            image.transform.DOKill();

        if (text != null)
            text.transform.DOKill();

        this.transform.DOKill();
    }
    #endregion

}
