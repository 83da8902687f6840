/*
 * Copies a target Image's sprite onto this object's Image, as its shadow. LateUpdate copies the
 * sprite when it differs, and turns the Image off and on whenever the sprite, this object's
 * position or the scale of its great-grandparent changes. SetTarget must run first: it records
 * that ancestor and its scale, and until then LateUpdate returns early.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class Effect_ImageSpriteFollow : MonoBehaviour
{
    public Image targetImage;

    private Image image;

    private Vector3 lastPos;

    private Vector3 lastScale;

    Transform p;

    void Awake()
    {
        image = GetComponent<Image>();

        lastPos = transform.position;
    }

    /// <summary>
    /// 设置影子对应目标
    /// </summary>
    public void SetTarget(Image tar)
    {
        targetImage = tar;
        // Needs three levels of parents; the third one up is the one whose scale is watched.
        p = transform.parent.parent.parent;
        lastScale = p.localScale;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if(targetImage == null)
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if(p == null)
        {
            return;
        }

        if (p.localScale != lastScale)
        {
            lastScale = p.localScale;
            // Turning enabled off and on again makes the Image rebuild with the changed state.
            image.enabled = false;
            image.enabled = true;
        }

        if (lastPos != transform.position)
        {
            lastPos = transform.position;
            image.enabled = false;
            image.enabled = true;
        }

        if(image.sprite != targetImage.sprite)
        {
            image.sprite = targetImage.sprite;
            image.enabled = false;
            image.enabled = true;
        }
    }
}
