using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// What the report filter popup keeps between runs: the applied custom filter (when no file
    /// is active), the active filter file and the recent filter files, most recent first.
    /// </summary>
    [ProtoContract]
    public class ReportFiltersStateInfo
    {
        [ProtoMember(1)]
        public ReportFilter CustomFilter { get; set; }

        [ProtoMember(2)]
        public string ActiveFilterFile { get; set; }

        [ProtoMember(3)]
        public List<string> LastFiltersFiles { get; set; } = new List<string>();
    }
}
