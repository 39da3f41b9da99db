using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Common
{
    public static class OpacityAnimationExtensions
    {
        /// <summary>
        /// Fades the element to the opacity over durationMs, after beginTimeMs, eased; completed
        /// runs at the end (with FillBehavior.Stop it sets the final value itself).
        /// </summary>
        public static DoubleAnimation AnimateOpacity(this FrameworkElement element, double to, int durationMs, IEasingFunction easing, FillBehavior fillBehavior, Action completed, int beginTimeMs)
        {
            var animation = new DoubleAnimation(to, TimeSpan.FromMilliseconds(durationMs), fillBehavior)
            {
                EasingFunction = easing,
                BeginTime = TimeSpan.FromMilliseconds(beginTimeMs)
            };
            if (completed != null)
                animation.Completed += (s, e) => completed();
            element.BeginAnimation(UIElement.OpacityProperty, animation);
            return animation;
        }
    }
}
