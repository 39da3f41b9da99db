/*
 * Groups report hands by room, using each hand's Room value as the group key.
 */
using ZenreVex.DataModel;
using ZenreVex.DataView;

namespace ZenreVex.DataView
{
    public class RoomsReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData reportHandData)
        {
            return reportHandData.Room;
        }
    }
}
