/*
 * Carries an action type and a flag marking the last action; it has no behavior.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class ReportFilterActionViewModel
    {
        public bool IsLastAction { get; set; }
        public ActionTypes ActionType { get; set; }
    }
}
