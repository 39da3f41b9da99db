using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class FilterViewModel
    {
        public FilterViewModel(Filter model) : base(model)
        {
            ConfigureCommands();
        }
    }
}
