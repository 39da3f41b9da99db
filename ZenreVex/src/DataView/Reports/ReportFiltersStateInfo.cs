using System.Collections.Generic;
using Common;
using ProtoBuf;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// What the report filter popup keeps between runs: the applied custom filter (when no file
    /// is active), the active filter file and the recent filter files, most recent first. The
    /// reports window opened from the main menu starts from I, and saves it at every change.
    /// </summary>
    [ProtoContract]
    public class ReportFiltersStateInfo : SingleFileObject<ReportFiltersStateInfo>
    {
        private static ReportFiltersStateInfo _i;

        public static ReportFiltersStateInfo I => _i ?? (_i = new ReportFiltersStateInfo().Load());

        [ProtoMember(1)]
        public ReportFilter CustomFilter { get; set; }

        [ProtoMember(2)]
        public string ActiveFilterFile { get; set; }

        [ProtoMember(3)]
        public List<string> LastFiltersFiles { get; set; } = new List<string>();
    }
}
