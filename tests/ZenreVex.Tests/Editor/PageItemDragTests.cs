using System;
using System.Linq;
using System.Reflection;
using Xunit;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Tests.Editor
{
    /// <summary>
    /// A page item is moved by its top bar and resized by its edges and corner, and each
    /// drag, however many steps it takes, is undone as one step.
    /// </summary>
    public class PageItemDragTests
    {
        /// <summary>
        /// A step of a drag by the thumb of the given alignments (WPF's enums, named as the test
        /// host has no WPF).
        /// </summary>
        private static void Drag(StatPageItemViewModel item, double x, double y, string horizontal, string vertical)
        {
            MethodInfo delta = typeof(StatPageItemViewModel).GetMethod("OnDragDelta");
            ParameterInfo[] pars = delta.GetParameters();
            delta.Invoke(item, new[] { x, y, Enum.Parse(pars[2].ParameterType, horizontal), Enum.Parse(pars[3].ParameterType, vertical) });
        }

        [Fact]
        public void EachDragOfAnItemIsOneUndoStep()
        {
            var page = new StatPageViewModel(new StatPage { Name = "Main" }, new UndoRedoManager(), null);
            page.AddTable(2, 2);
            StatPageItemViewModel item = page.StatPageItems.Single();
            double x0 = item.Bounds.X, y0 = item.Bounds.Y, width0 = item.Bounds.Width, height0 = item.Bounds.Height;

            item.OnDragStarted(width0, height0);
            Drag(item, 5, 7, "Stretch", "Top");
            Drag(item, 5, 3, "Stretch", "Top");
            item.OnDragCompleted();
            Assert.Equal(x0 + 10, item.Bounds.X);
            Assert.Equal(y0 + 10, item.Bounds.Y);
            Assert.Equal(width0, item.Bounds.Width);

            item.OnDragStarted(width0, height0);
            Drag(item, 4, 0, "Right", "Bottom");
            Drag(item, 4, 6, "Right", "Bottom");
            item.OnDragCompleted();
            Assert.Equal(width0 + 8, item.Bounds.Width);
            Assert.Equal(height0 + 6, item.Bounds.Height);
            Assert.Equal(x0 + 10, item.Bounds.X);

            page.UndoCommand.Execute(null);
            Assert.Equal(width0, item.Bounds.Width);
            Assert.Equal(height0, item.Bounds.Height);
            Assert.Equal(x0 + 10, item.Bounds.X);

            page.UndoCommand.Execute(null);
            Assert.Equal((x0, y0, width0, height0), (item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height));
            Assert.Single(page.StatPageItems);

            page.RedoCommand.Execute(null);
            Assert.Equal(x0 + 10, item.Bounds.X);
            Assert.Equal(y0 + 10, item.Bounds.Y);
        }
    }
}
