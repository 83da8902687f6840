/*
 * Swaps materials on a ship unit's sprite renderers to show hover, equip and destroy-preview
 * states, and offsets its shadow sprites once at setup. OnInit must run before the other public
 * methods because they read the stored ShipUnitController. HoverOn and DestroyPreviewOn save the
 * first renderer's material in enterMaterial so the matching Off call can put it back, falling
 * back to defaultMaterial when nothing was saved. While a destroy preview is active, hover calls
 * return early so the preview material stays. Units with no slots get the NoSlot outline variants.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipUnitMod : MonoBehaviour
{
    /// <summary>
    /// If left unassigned, Awake picks the renderer with the lowest sortingOrder; it alone gets the
    /// slot-based hover outline.
    /// </summary>
    public SpriteRenderer slotBasedRenderer;
    public List<SpriteRenderer> spriteRenderers;
    public List<SpriteRenderer> shadows;

    /// <summary>
    /// Material held before a hover or destroy preview began; null means there is nothing to
    /// restore.
    /// </summary>
    [HideInInspector] public Material enterMaterial;
    [HideInInspector] public Material defaultMaterial;
    [HideInInspector] public Material hoverMaterial;
    [HideInInspector] public Material destroyPreviewMaterial;
    Material equiptBlueMaterial;
    Material equiptRedMaterial;
    [HideInInspector] public Material hoverMaterialNoSlot;
    Material equiptBlueMaterialNoSlot;
    Material equiptRedMaterialNoSlot;
    ShipUnitController shipUnitController;

    private bool destroyPreviewOn;

    private void Awake()
    {
        defaultMaterial = Materials.GetMaterial(FilePath.lit);
        hoverMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptYellow);
        equiptBlueMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptBlue);
        equiptRedMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptRed);
        hoverMaterialNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptYellowNoSlot);
        equiptBlueMaterialNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptBlueNoSlot);
        equiptRedMaterialNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptRedNoSlot);
        destroyPreviewMaterial = Materials.GetMaterial(FilePath.destroyUnitPreview);

            // Example: sorting orders 3, 1, 1 select the second renderer, because 1 < 3 replaces
            // it and the tie 1 < 1 does not.
            if (slotBasedRenderer == null)
            {
                foreach (var item in spriteRenderers)
                {
                    if(slotBasedRenderer == null || item.sortingOrder< slotBasedRenderer.sortingOrder)
                    {
                        slotBasedRenderer = item;
                    }
                }
            }

    }

    public void OnInit(ShipUnitController shipUnitController, ShadowDir shadowDir)
    {
        this.shipUnitController = shipUnitController;
        SetShadowAndPos(shadowDir);
    }

    public void HoverOn()
    {
        if (shipUnitController.destroyed)
        {
            return;
        }

        if (destroyPreviewOn)
        {
            return;
        }

        // Only the first renderer's material is saved, yet on restore it is applied to every
        // renderer.
        enterMaterial = spriteRenderers[0].material;

        // With no slots, even slotBasedRenderer gets the no-slot outline.
        if(shipUnitController.unitSlots.Count == 0)
        {
            SetSpritesHoverMaterial(hoverMaterialNoSlot, hoverMaterialNoSlot);
        }
        else
        {
            SetSpritesHoverMaterial(hoverMaterial, hoverMaterialNoSlot);
        }
    }

    public void HoverOff()
    {
        if (shipUnitController.destroyed)
        {
            return;
        }

        if (destroyPreviewOn)
        {
            return;
        }

        if (enterMaterial != null)
        {
            SetSpritesMaterial(enterMaterial);
        }
        else
        {
            SetSpritesMaterial(defaultMaterial);
        }

        enterMaterial = null;
    }

    public void DestroyPreviewOn()
    {
        // Clearing any hover first means the material saved below is the real one, not a hover
        // outline.
        HoverOff();

        // The flag is set after HoverOff, since HoverOff returns early once the flag is true.
        destroyPreviewOn = true;

        enterMaterial = spriteRenderers[0].material;

        SetSpritesMaterial(destroyPreviewMaterial);
    }

    public void DestroyPreviewOff()
    {
        // Cleared first so hover calls work again after the restore.
        destroyPreviewOn = false;

        if (enterMaterial != null)
        {
            SetSpritesMaterial(enterMaterial);
        }
        else
        {
            SetSpritesMaterial(defaultMaterial);
        }

        enterMaterial = null;
    }

    /// <summary>
    /// Applies the outline to all renderers without saving anything to restore later.
    /// </summary>
    public void Equiptable()
    {
        if (shipUnitController.unitSlots.Count == 0)
        {
            SetSpritesMaterial(equiptBlueMaterialNoSlot);
        }
        else
        {
            SetSpritesMaterial(equiptBlueMaterial);
        }
    }

    public void UnEquiptable()
    {
        if (shipUnitController.unitSlots.Count == 0)
        {
            SetSpritesMaterial(equiptRedMaterialNoSlot);
        }
        else
        {
            SetSpritesMaterial(equiptRedMaterial);
        }
    }

    public void SetSpritesMaterial(Material material)
    {
        foreach (var item in spriteRenderers)
        {
            item.material = material;
        }
    }

    /// <summary>
    /// Unlike SetSpritesMaterial, this skips null entries and also covers the shadows.
    /// </summary>
    public void SetSpritesAndShadowsMaterial(Material material)
    {
        foreach (var item in spriteRenderers)
        {
            if (item != null)
            {
                item.material = material;
            }
        }

        foreach (var item in shadows)
        {
            if (item != null)
            {
                item.material = material;
            }
        }
    }

    /// <summary>
    /// Example: hovering a unit with slots gives slotBasedRenderer the yellow outline and every
    /// other renderer the yellow no-slot one.
    /// </summary>
    public void SetSpritesHoverMaterial(Material materialSlotBased, Material materialOther)
    {
        slotBasedRenderer.material = materialSlotBased;

        foreach (var item in spriteRenderers)
        {
            if (item != slotBasedRenderer)
            {
                item.material = materialOther;
            }
        }
    }

    public void SetSprite(int index, Sprite sprite)
    {
        foreach (var item in shadows)
        {
            // Shadows are matched by sprite reference, so this must run before the renderer's
            // sprite is replaced below.
            if (item.sprite == spriteRenderers[index].sprite) //그림자 변경 그럼자 스프라이트는 유닛 스프라이트 사용.
            {
                item.sprite = sprite;
            }
        }

        spriteRenderers[index].sprite = sprite;
    }

    /// <summary>
    /// Resets every renderer to defaultMaterial and drops any saved material, without touching
    /// destroyPreviewOn.
    /// </summary>
    public void OnDragEnd()
    {
        if(enterMaterial != null)
        {
            enterMaterial = null;
        }

        SetSpritesMaterial(defaultMaterial);
    }

    private void SetShadowAndPos(ShadowDir shadowDir)
    {
        // None is handled like Center, which leaves shadow positions unchanged.
        if (shadowDir == ShadowDir.None)
        {
            shadowDir = ShadowDir.Center;
        }

        // Left and right are swapped between sides: for a player unit Left adds (shadowOffset, 0,
        // 0), for others (-shadowOffset, 0, 0).
        Vector3 shadowRightDirValue = shipUnitController.shipUnitVisual.isPlayer ? Vector3.right : Vector3.left;
        Vector3 shadowLeftDirValue = shipUnitController.shipUnitVisual.isPlayer ? Vector3.left : Vector3.right;

        foreach (var item in shadows)
        {
            // Scale is set outright, but the offset below is added to each shadow's current local
            // position.
            item.transform.localScale = Vector3.one * 1.05f;

            switch (shadowDir)
            {
                case ShadowDir.Center:
                    item.transform.localPosition += Vector3.zero; break;

                case ShadowDir.Left:
                    item.transform.localPosition +=  shadowRightDirValue * Define.shadowOffset; break;

                case ShadowDir.Right:
                    item.transform.localPosition +=  shadowLeftDirValue * Define.shadowOffset; break;

                case ShadowDir.Up:
                    item.transform.localPosition += Vector3.up * Define.shadowOffset; break;

                case ShadowDir.Down:
                    item.transform.localPosition += Vector3.down * Define.shadowOffset; break;

                case ShadowDir.LeftUp:
                    // Diagonals add two unit axes before scaling, e.g. LeftUp for a non-player
                    // unit gives (-1, 1, 0) times shadowOffset, about 1.41 times shadowOffset
                    // away.
                    item.transform.localPosition += (shadowRightDirValue + Vector3.up) * Define.shadowOffset; break;

                case ShadowDir.LeftDown:
                    item.transform.localPosition += (shadowRightDirValue + Vector3.down) * Define.shadowOffset; break;

                case ShadowDir.RightUp:
                    item.transform.localPosition += (shadowLeftDirValue + Vector3.up) * Define.shadowOffset; break;

                case ShadowDir.RightDown:
                    item.transform.localPosition += (shadowLeftDirValue + Vector3.down) * Define.shadowOffset; break;
            }
        }


        // The player-side scale is applied to the unit's own transform after the shadow offsets
        // are set.
        if (shipUnitController.shipUnitVisual.isPlayer)
        {
            transform.localScale = Utils.UtilsClass.oneXnega;
        }
    }
}
