namespace ZenreVex.DataView
{
    /// <summary>
    /// A way to group the winnings report: its name, the policy giving each hand's group and the
    /// sorter of the rows (null to keep them in the order met) and the converter of the rows'
    /// titles (null to show the group keys as they are).
    /// </summary>
    public class ReportGroupingOption
    {
        public ReportGroupingOption(string name, IReportGroupPolicy policy, ICustomSorter sorter, IReportRowTitleConverter titleConverter = null)
        {
            Name = name;
            Policy = policy;
            Sorter = sorter;
            TitleConverter = titleConverter;
        }

        public string Name { get; }

        public IReportGroupPolicy Policy { get; }

        public ICustomSorter Sorter { get; }

        public IReportRowTitleConverter TitleConverter { get; }

        public override string ToString() => Name;
    }
}
