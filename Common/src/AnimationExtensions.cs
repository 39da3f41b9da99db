using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Common
{
    public static class AnimationExtensions
    {
        /// <summary>
        /// Starts the animation of the property and runs onCompleted when it ends.
        /// </summary>
        public static void Animate(this UIElement element, DependencyProperty property, AnimationTimeline animation, Action onCompleted)
        {
            if (onCompleted != null)
                animation.Completed += (s, e) => onCompleted();

            element.BeginAnimation(property, animation);
        }
    }
}
