using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// The picture of the dragged data that follows the pointer: the data shown through a template
    /// on the adorner layer, placed by SetPosition until Detach removes it.
    /// </summary>
    public class DraggedAdorner : Adorner
    {
        private readonly ContentPresenter _content;
        private readonly AdornerLayer _adornerLayer;
        private double _left;
        private double _top;

        public DraggedAdorner(object dataContext, DataTemplate template, FrameworkElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            _adornerLayer = adornerLayer;
            _content = new ContentPresenter { Content = dataContext, ContentTemplate = template, Opacity = 0.7 };
            AddVisualChild(_content);
            IsHitTestVisible = false;
            _adornerLayer.Add(this);
        }

        /// <summary>
        /// Places the picture at the given point of the adorner layer.
        /// </summary>
        public void SetPosition(double left, double top)
        {
            // The adorner is arranged over its element, so the point is made relative to it.
            Point elementOrigin = AdornedElement.TranslatePoint(new Point(), _adornerLayer);
            _left = left - elementOrigin.X;
            _top = top - elementOrigin.Y;
            _adornerLayer.Update(AdornedElement);
        }

        public void Detach()
        {
            _adornerLayer.Remove(this);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            return _content;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _content.Measure(constraint);
            return _content.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _content.Arrange(new Rect(finalSize));
            return finalSize;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_left, _top));
            return result;
        }
    }
}
