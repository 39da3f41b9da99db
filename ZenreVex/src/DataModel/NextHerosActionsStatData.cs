using ProtoBuf;
using ZenreVex.DataView;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Counts of the action a player took next (fold, call, raise, check, bet). The action taken
    /// is a case and an opportunity; the alternatives the player had are opportunities only.
    /// </summary>
    [ProtoContract]
    public class NextHerosActionsStatData
    {
        [ProtoMember(1)]
        public CasesOpps Folds;

        [ProtoMember(2)]
        public CasesOpps Calls;

        [ProtoMember(3)]
        public CasesOpps Raises;

        [ProtoMember(4)]
        public CasesOpps Checks;

        [ProtoMember(5)]
        public CasesOpps Bets;

        public StatValue HeroFoldsValue => StatValueHelper.GetStatValue(Folds.Cases, Folds.Opps);
        public StatValue HeroCallsValue => StatValueHelper.GetStatValue(Calls.Cases, Calls.Opps);
        public StatValue HeroRaisesValue => StatValueHelper.GetStatValue(Raises.Cases, Raises.Opps);
        public StatValue HeroChecksValue => StatValueHelper.GetStatValue(Checks.Cases, Checks.Opps);
        public StatValue HeroBetsValue => StatValueHelper.GetStatValue(Bets.Cases, Bets.Opps);

        /// <summary>
        /// Action types without a counter of their own (posts, none) are not counted.
        /// </summary>
        public void Increment(ActionTypes actionType, bool isCase, bool isOpp)
        {
            switch (actionType)
            {
                case ActionTypes.Fold:
                    Folds.Increment(isCase, isOpp);
                    break;
                case ActionTypes.Call:
                    Calls.Increment(isCase, isOpp);
                    break;
                case ActionTypes.Raise:
                    Raises.Increment(isCase, isOpp);
                    break;
                case ActionTypes.Check:
                    Checks.Increment(isCase, isOpp);
                    break;
                case ActionTypes.Bet:
                    Bets.Increment(isCase, isOpp);
                    break;
            }
        }

        public NextHerosActionsStatData AddData(NextHerosActionsStatData data)
        {
            Folds.Add(data.Folds);
            Calls.Add(data.Calls);
            Raises.Add(data.Raises);
            Checks.Add(data.Checks);
            Bets.Add(data.Bets);
            return this;
        }

        public NextHerosActionsStatData Clone()
        {
            return new NextHerosActionsStatData().AddData(this);
        }
    }
}
