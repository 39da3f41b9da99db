using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One tab of a popup: its header is the stat page's name and its one child the page.
    /// </summary>
    public class StatPageTabItemLogical : FrameworkElementLogical
    {
        public string Header;

        public StatPageTabItemLogical(string header, StatPageViewLogical page)
        {
            Header = header;
            Children = new List<FrameworkElementLogical>();
            AddLogicalChild(page);
        }

        public override FrameworkElement GetRootView()
        {
            return new TabItem { Header = Header };
        }

        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            ((TabItem)rootView).Content = child;
        }
    }
}
