using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The saved-filters part of the maintenance settings (ConfigMaintainanceViewModel). Nothing in
    /// the program reads or sets any member of it, so it holds none.
    /// </summary>
    public class FiltersMaintainaceViewModel : ObservableObject
    {
    }
}
