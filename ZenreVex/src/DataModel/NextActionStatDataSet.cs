using ProtoBuf;
using ZenreVex.DataView;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// What hero and the villain did next after the filter's action hit: one set of next-action
    /// counters for each side.
    /// </summary>
    [ProtoContract]
    public class NextActionStatDataSet
    {
        [ProtoMember(1)]
        public NextHerosActionsStatData HerosActions;

        [ProtoMember(2)]
        public NextHerosActionsStatData VillainsActions;

        public void Increment(bool isHero, ActionTypes actionType, bool isCase, bool isOpp)
        {
            if (isHero)
            {
                if (HerosActions == null)
                {
                    HerosActions = new NextHerosActionsStatData();
                }

                HerosActions.Increment(actionType, isCase, isOpp);
            }
            else
            {
                if (VillainsActions == null)
                {
                    VillainsActions = new NextHerosActionsStatData();
                }

                VillainsActions.Increment(actionType, isCase, isOpp);
            }
        }

        /// <summary>
        /// A villain can check or bet next only where no bet faces him, as the big blind does
        /// after a limp.
        /// </summary>
        public bool HasVillBetCheckOpps => VillainsActions != null && (VillainsActions.Checks.Opps > 0 || VillainsActions.Bets.Opps > 0);

        /// <summary>
        /// Against a limp the big blind either checks or raises, so both shares are taken of the
        /// checks and raises together.
        /// </summary>
        public int NextVillOnBBAgainstLimpOpps => VillainsActions == null ? 0 : VillainsActions.Checks.Cases + VillainsActions.Raises.Cases;

        public StatValue NextVillOnBBRaiseAgainstLimp => StatValueHelper.GetStatValue(VillainsActions?.Raises.Cases ?? 0, NextVillOnBBAgainstLimpOpps);

        public StatValue NextVillOnBBCheckAgainstLimp => StatValueHelper.GetStatValue(VillainsActions?.Checks.Cases ?? 0, NextVillOnBBAgainstLimpOpps);

        public NextActionStatDataSet AddData(NextActionStatDataSet data)
        {
            if (data.HerosActions != null)
            {
                if (HerosActions == null)
                {
                    HerosActions = data.HerosActions.Clone();
                }
                else
                {
                    HerosActions.AddData(data.HerosActions);
                }
            }

            if (data.VillainsActions != null)
            {
                if (VillainsActions == null)
                {
                    VillainsActions = data.VillainsActions.Clone();
                }
                else
                {
                    VillainsActions.AddData(data.VillainsActions);
                }
            }

            return this;
        }

        public NextActionStatDataSet Clone()
        {
            return new NextActionStatDataSet().AddData(this);
        }
    }
}
