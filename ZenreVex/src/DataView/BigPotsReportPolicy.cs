using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Groups hands into big wins, big losses and the other pots, by the tournament policy for
    /// tournament hands and by the pot size policy for cash hands.
    /// </summary>
    public class BigPotsReportPolicy : IReportGroupPolicy
    {
        private readonly IBigPotPolicy cash = new BitPotPolicyByPotSize();
        private readonly IBigPotPolicy tournaments = new BigPotPolicyTournaments();

        public object GetGroup(ReportHandData reportHandData)
        {
            IBigPotPolicy policy = reportHandData.IsTourney ? tournaments : cash;
            if (policy.IsBigWin(reportHandData))
                return "Big wins";

            return policy.IsBigLoss(reportHandData) ? "Big losses" : "Other pots";
        }
    }
}
