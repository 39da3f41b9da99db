/*
 * Two attached-property helpers: one tags an animation with a session Guid, the other fades an
 * element in once it loads. Setting AnimateOpacityOnLoaded to true subscribes the element's Loaded
 * event, which calls AnimateOpacity with target 1 and 150.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Common
{
    public static class AnimationHelper
    {
        public static readonly DependencyProperty GuidProperty =
            DependencyProperty.RegisterAttached(nameof(Guid), typeof(Guid),
                typeof(AnimationHelper), new PropertyMetadata(Guid.Empty));

        public static Guid GetGuid(DependencyObject obj)
        {
            return (Guid)obj.GetValue(GuidProperty);
        }

        public static void SetGuid(DependencyObject obj, Guid value)
        {
            obj.SetValue(GuidProperty, value);
        }

        /// <summary>
        /// Stores the id in the Guid attached property and returns the same instance, so it can be
        /// chained inside an expression that builds the animation.
        /// </summary>
        public static T WithSessionId<T>(this T anim, Guid sessionId)
            where T : AnimationTimeline
        {
            SetGuid(anim, sessionId);
            return anim;
        }

        public static readonly DependencyProperty AnimateOpacityOnLoadedProperty =
            DependencyProperty.RegisterAttached("AnimateOpacityOnLoaded", typeof(bool),
                typeof(AnimationHelper),
                new PropertyMetadata(false, new PropertyChangedCallback((a, b) =>
                    {
                        // Only a change to true attaches the Loaded handler; a later change to
                        // false leaves it attached.
                        if (!(bool)b.NewValue) return;
                        // A target that is not a FrameworkElement makes this cast throw
                        // InvalidCastException.
                        var el = (FrameworkElement)a;
                        el.Loaded += (s, e1) => el.AnimateOpacity(1, 150);
                    })));

        public static bool GetAnimateOpacityOnLoaded(DependencyObject obj)
        {
            return (bool)obj.GetValue(AnimateOpacityOnLoadedProperty);
        }

        public static void SetAnimateOpacityOnLoaded(DependencyObject obj, bool value)
        {
            obj.SetValue(AnimateOpacityOnLoadedProperty, value);
        }
    }
}
