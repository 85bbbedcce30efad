// Stand-in for HOTween: the ease types and their curves (position 0..1 for time 0..1).
using System;

namespace Holoville.HOTween
{
    // Order matters: after Linear, each family comes as In, Out, InOut (see EaseCurves.Evaluate).
    public enum EaseType
    {
        Linear,
        EaseInSine, EaseOutSine, EaseInOutSine,
        EaseInQuad, EaseOutQuad, EaseInOutQuad,
        EaseInCubic, EaseOutCubic, EaseInOutCubic,
        EaseInQuart, EaseOutQuart, EaseInOutQuart,
        EaseInQuint, EaseOutQuint, EaseInOutQuint,
        EaseInExpo, EaseOutExpo, EaseInOutExpo,
        EaseInCirc, EaseOutCirc, EaseInOutCirc,
        EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack,
        EaseInBounce, EaseOutBounce, EaseInOutBounce
    }
}

namespace Holoville.HOTween.Core.Easing
{
    public static class EaseCurves
    {
        private const double BackOvershoot = 1.70158;

        // Maps a time fraction (0..1) to a position fraction; 0 -> 0 and 1 -> 1 for every ease.
        public static float Evaluate(EaseType ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            if (ease == EaseType.Linear)
            {
                return t;
            }
            int index = (int)ease - 1;
            Func<double, double> easeIn = EaseIn(index / 3);
            switch (index % 3)
            {
                case 0:
                    return (float)easeIn(t);
                case 1:
                    return (float)(1.0 - easeIn(1.0 - t));
                default:
                    return (float)(t < 0.5 ? easeIn(2.0 * t) / 2.0 : 1.0 - easeIn(2.0 - 2.0 * t) / 2.0);
            }
        }

        // The "in" curve of each family; "out" and "in-out" are built from it.
        private static Func<double, double> EaseIn(int family)
        {
            switch (family)
            {
                case 0: return t => 1.0 - Math.Cos(t * Math.PI / 2.0);
                case 1: return t => t * t;
                case 2: return t => t * t * t;
                case 3: return t => t * t * t * t;
                case 4: return t => t * t * t * t * t;
                case 5: return t => t <= 0.0 ? 0.0 : Math.Pow(2.0, 10.0 * t - 10.0);
                case 6: return t => 1.0 - Math.Sqrt(1.0 - t * t);
                case 7: return t => t <= 0.0 || t >= 1.0 ? t : -Math.Pow(2.0, 10.0 * t - 10.0) * Math.Sin((10.0 * t - 10.75) * (2.0 * Math.PI / 3.0));
                case 8: return t => (BackOvershoot + 1.0) * t * t * t - BackOvershoot * t * t;
                default: return t => 1.0 - BounceOut(1.0 - t);
            }
        }

        private static double BounceOut(double t)
        {
            const double n = 7.5625;
            const double d = 2.75;
            if (t < 1.0 / d)
            {
                return n * t * t;
            }
            if (t < 2.0 / d)
            {
                t -= 1.5 / d;
                return n * t * t + 0.75;
            }
            if (t < 2.5 / d)
            {
                t -= 2.25 / d;
                return n * t * t + 0.9375;
            }
            t -= 2.625 / d;
            return n * t * t + 0.984375;
        }
    }
}
