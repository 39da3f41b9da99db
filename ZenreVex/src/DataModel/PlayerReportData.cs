/*
 * Collects a player's reported hands into two sorted sets, cash and tournament, which protobuf
 * serializes as fields 1 and 2. Every mutating method locks LockObject before touching either set,
 * so merges and single adds from different threads run one at a time.
 */
namespace ZenreVex.DataModel
{
    [ProtoBuf.ProtoContractAttribute()]
    public class PlayerReportData
    {
        [ProtoBuf.ProtoMemberAttribute(1)]
        public System.Collections.Generic.SortedSet<ZenreVex.DataModel.ReportHandData> CashDatas;
        [ProtoBuf.ProtoMemberAttribute(2)]
        public System.Collections.Generic.SortedSet<ZenreVex.DataModel.ReportHandData> TourneysDatas;

        /// <summary>
        /// Shared monitor for all four mutators; it has no protobuf member number, so it is not
        /// serialized.
        /// </summary>
        public object LockObject;

        /// <summary>
        /// Merges use UnionWith, so a hand the set's comparer already holds is kept once; a null
        /// argument leaves both sets unchanged, and the instance is returned for chaining. The
        /// single-hand Add routes by IsTourney.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ZenreVex.DataModel.PlayerReportData Add(ZenreVex.DataModel.PlayerReportData reportData) { lock (LockObject) { if (reportData != null) { CashDatas.UnionWith((System.Collections.Generic.IEnumerable<ZenreVex.DataModel.ReportHandData>)reportData.CashDatas); TourneysDatas.UnionWith((System.Collections.Generic.IEnumerable<ZenreVex.DataModel.ReportHandData>)reportData.TourneysDatas); } return this; } } [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ZenreVex.DataModel.PlayerReportData AddCashData(System.Collections.Generic.List<ZenreVex.DataModel.ReportHandData> reportHandDatas) { lock (LockObject) {if (reportHandDatas != null) { CashDatas.UnionWith((System.Collections.Generic.IEnumerable<ZenreVex.DataModel.ReportHandData>)reportHandDatas); }return this;}} [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ZenreVex.DataModel.PlayerReportData AddTourneyData(System.Collections.Generic.List<ZenreVex.DataModel.ReportHandData> reportHandDatas) { lock (LockObject) {if (reportHandDatas != null) { TourneysDatas.UnionWith((System.Collections.Generic.IEnumerable<ZenreVex.DataModel.ReportHandData>)reportHandDatas); }return this;}} [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Add(ZenreVex.DataModel.ReportHandData reportHandData) { lock (LockObject) { if (reportHandData.IsTourney) { TourneysDatas.Add(reportHandData); } else { CashDatas.Add(reportHandData); } } } }
}
