/*
 * Points a coin visual effect at the banner panel's coin button: Init moves the effect's first
 * child onto that button's position with z set to 0, then passes the button's normal color and the
 * spawn count to the effect and enables it.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Utils;

public class Effect_GetCoin : MonoBehaviour
{
    UnityEngine.VFX.VisualEffect visualEffect;
    Transform target;
    public void Init(int count)
    {
        visualEffect = GetComponent<UnityEngine.VFX.VisualEffect>();

        var panel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);

        // Without the panel or its coin image, Init returns before configuring or enabling
        // anything.
        if (panel == null || panel.coinImage == null)
        {
            return;
        }

        var but = panel.coinImage.GetComponentInParent<Selectable>();

        var pos = but.transform.position;

        target = transform.GetChild(0);
        target.position = new Vector3(pos.x, pos.y, 0);

        visualEffect.SetVector4("Color", but.colors.normalColor);
        visualEffect.SetInt("SpawnCount", count);
        visualEffect.enabled = true;
    }
}
