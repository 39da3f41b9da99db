using System;
using System.Windows;
using System.Windows.Documents;

namespace Common
{
    public static class AdornerExtensions
    {
        /// <summary>
        /// Removes from the element's adorner layer every adorner of the element that is of the
        /// given type; nothing happens while the element has no adorner layer.
        /// </summary>
        public static void RemoveAdornersByType(this UIElement element, Type adornerType)
        {
            var layer = AdornerLayer.GetAdornerLayer(element);
            var adorners = layer?.GetAdorners(element);
            if (adorners == null)
                return;

            foreach (var adorner in adorners)
            {
                if (adornerType.IsInstanceOfType(adorner))
                    layer.Remove(adorner);
            }
        }
    }
}
