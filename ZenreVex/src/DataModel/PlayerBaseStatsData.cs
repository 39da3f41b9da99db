/*
 * Carries a nickname and boolean flags, where DidVpip and DidPfr both pair with the single VpipOpp
 * flag.
 */
namespace ZenreVex.DataModel
{
    public class PlayerBaseStatsData
    {
        public string Nickname;
        
        public bool DidVpip;
        public bool DidPfr;
        public bool VpipOpp;

        public bool DidLimp;
        public bool LimpOpp;
    }
}
