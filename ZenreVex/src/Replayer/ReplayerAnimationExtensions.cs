using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace ZenreVex.Replayer
{
    public static class ReplayerAnimationExtensions
    {
        /// <summary>
        /// Fades the element to the opacity. With FillBehavior.Stop the opacity goes back to its
        /// own value when the fade ends; onCompleted runs then.
        /// </summary>
        public static void AnimateOpacity(this FrameworkElement element, double to, int durationMs, IEasingFunction easing = null,
            FillBehavior keepOpacity = FillBehavior.HoldEnd, Action onCompleted = null, int delayMs = 0)
        {
            var animation = new DoubleAnimation(to, TimeSpan.FromMilliseconds(durationMs))
            {
                EasingFunction = easing,
                FillBehavior = keepOpacity,
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
            };
            if (onCompleted != null)
                animation.Completed += (s, e) => onCompleted();
            element.BeginAnimation(UIElement.OpacityProperty, animation);
        }
    }
}
