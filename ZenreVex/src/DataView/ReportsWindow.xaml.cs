using MaterialGglDesign;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportsWindow.xaml
    /// </summary>
    public partial class ReportsWindow : MaterialWindow
    {
    }
}
