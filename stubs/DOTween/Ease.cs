// Stand-in for DOTween's easing (DG.Tweening.Ease): the standard curves. Not DOTween's code.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc
    }

    static class EaseCurve
    {
        // The "In" curve of each family, in the enum's order: Sine, Quad, Cubic, Quart, Quint, Expo, Circ.
        static float In(int family, float t) => family switch
        {
            0 => 1 - (float)Math.Cos(t * Math.PI / 2),
            5 => t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1)),
            6 => 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t)),
            _ => (float)Math.Pow(t, family + 1),
        };

        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear)
                return t;
            if (ease == Ease.Unset)
                ease = Ease.OutQuad;
            int index = (int)ease - (int)Ease.InSine, family = index / 3;
            switch (index % 3)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }
    }
}
