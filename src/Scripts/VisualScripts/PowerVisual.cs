/*
 * Loads one of three power sprite sets into static fields, chosen by system flags, and applies
 * them to UI images by power color. SetVisual loads the set lazily on first use, so callers need
 * not call LoadSprite first. Calling LoadSprite again swaps the sprites and the material path
 * together. Colored powers get a matching sprite, frame and light tint plus a randomly picked
 * material variant. Any other color falls back to the empty frame and an unlit material.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using Febucci.UI;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class PowerVisual
{
    /// <summary>
    /// These sprites are static and shared by every caller, so they hold whichever set the last
    /// LoadSprite call chose.
    /// </summary>
    public static Sprite emptyPower;
    public static Sprite whiteEffectPower;
    public static Sprite blueEffectPower;
    public static Sprite purpleEffectPower;
    public static Sprite whitePowerFrame;
    public static Sprite bluePowerFrame;
    public static Sprite purplePowerFrame;

    /// <summary>
    /// Material path prefix for the current set; SetVisual appends a random number to it to pick a
    /// material variant.
    /// </summary>
    public static string path;

    public static void LoadSprite()
    {
        // The cat flag is checked first, so when both flags are set the cat set is used and the
        // paw flag has no effect.
        if (Define.systemValue.useCatPower)
        {
            emptyPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_cat_point_frame");
            whiteEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_cat_grey");
            blueEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_cat_blue");
            purpleEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_cat_purple");
            whitePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_cat_grey_light");
            bluePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_cat_blue_light");
            purplePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_cat_purple_light");
            path = FilePath.powerCat;
        }
        else if (Define.systemValue.useCatPawPower)
        {
            emptyPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_claw_point_frame");
            whiteEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_claw_grey");
            blueEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_claw_blue");
            purpleEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_claw_purple");
            whitePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_claw_grey_light");
            bluePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_claw_blue_light");
            purplePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_claw_purple_light");
            path = FilePath.powerCatPaw;
        }
        else
        {
            // With neither flag set, the plain sprite names and the base material path are used.
            emptyPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_point_frame");
            whiteEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_grey");
            blueEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_blue");
            purpleEffectPower = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_purple");
            whitePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_grey_light");
            bluePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_blue_light");
            purplePowerFrame = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "power_purple_light");
            path = FilePath.power;
        }
    }

    public static void SetVisual(Image image, Image frame, PowerColor powerColor, Light2D lightPower = null)
    {
        // Only whiteEffectPower is checked as the loaded marker, because LoadSprite assigns all
        // seven sprites and the path in one pass.
        if (whiteEffectPower == null)
        {
            LoadSprite();
        }
        switch (powerColor)
        {
            case PowerColor.White:
                image.sprite = whiteEffectPower;
                frame.sprite = whitePowerFrame;
                if (lightPower != null)
                {
                    // Tinting happens only when a light is passed; lightPower defaults to null, so
                    // callers without a light skip this step.
                    lightPower.color = RareColor.loadWhite;
                }
                // A fresh random variant is drawn on each call, so one image can get a different
                // material each time; for example, a draw of 3 loads the material named path +
                // "3".
                image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6));
                break;
            case PowerColor.Blue:
                image.sprite = blueEffectPower;
                frame.sprite = bluePowerFrame;
                if (lightPower != null)
                {
                    lightPower.color = RareColor.loadBlue;
                }
                image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6));
                break;
            case PowerColor.Purple:
                image.sprite = purpleEffectPower;
                frame.sprite = purplePowerFrame;
                if (lightPower != null)
                {
                    lightPower.color = RareColor.loadPurple;
                }
                image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6));
                break;
            // Any other PowerColor value shows the empty frame sprite on both image and frame and
            // tints the light white.
            default:
                image.sprite = emptyPower;
                frame.sprite = emptyPower;
                if (lightPower != null)
                {
                    lightPower.color = RareColor.loadWhite;
                }
                // The unlit material comes straight from FilePath.unlit and ignores path, so it is
                // the same for all three sprite sets.
                image.material = Materials.GetMaterial(FilePath.unlit);
                break;
        }
    }

}
