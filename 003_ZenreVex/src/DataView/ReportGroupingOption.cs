namespace ZenreVex.DataView
{
    /// <summary>
    /// A way to group the winnings report: its name, the policy giving each hand's group and the
    /// sorter of the rows (null to keep them in the order met).
    /// </summary>
    public class ReportGroupingOption
    {
        public ReportGroupingOption(string name, IReportGroupPolicy policy, ICustomSorter sorter)
        {
            Name = name;
            Policy = policy;
            Sorter = sorter;
        }

        public string Name { get; }

        public IReportGroupPolicy Policy { get; }

        public ICustomSorter Sorter { get; }

        public override string ToString() => Name;
    }
}
