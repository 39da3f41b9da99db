using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Cases and opportunities of each bet sizing option of a filter, kept by the option's id,
    /// with the profit of its cases and hero's next action after it.
    /// </summary>
    [ProtoContract]
    public class BetSizingDataSet
    {
        [ProtoMember(1)]
        public List<CasesOppsNextData> Items;

        public CasesOppsNextData GetData(int id)
        {
            return Items?.FirstOrDefault(x => x.Id == id);
        }

        private CasesOppsNextData GetOrCreateData(int id)
        {
            if (Items == null)
            {
                Items = new List<CasesOppsNextData>();
            }

            var data = GetData(id);
            if (data == null)
            {
                data = new CasesOppsNextData { Id = (byte)id };
                Items.Add(data);
            }

            return data;
        }

        public void Increment(int id, bool isCase, bool isOpp, ActionTypes hitedActionType, ActionInHand nextHerosAction, double actionProfit)
        {
            var data = GetOrCreateData(id);
            data.CaseOpps.Cases += isCase ? 1 : 0;
            data.CaseOpps.Opps += isOpp ? 1 : 0;

            if (!isCase)
            {
                return;
            }

            data.ActionProfit += actionProfit;

            // Hero's next action is recorded like StatData does it: the action taken is a case,
            // its alternatives are opportunities, and a raise only where raising was possible.
            if (hitedActionType != ActionTypes.None && nextHerosAction != null)
            {
                var nextAction = data.GetOrCreateNextAction();
                nextAction.Increment(nextHerosAction.Type, true, true);
                foreach (var analogActionType in nextHerosAction.Type.GetAnalogActionTypes())
                {
                    if (analogActionType != ActionTypes.Raise || nextHerosAction.IsRaisePossible)
                    {
                        nextAction.Increment(analogActionType, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Never null: an option without data gives an empty value ("--").
        /// </summary>
        public StatValue GetStatValue(int id)
        {
            var data = GetData(id);
            return data == null
                ? StatValueHelper.GetStatValue(0, 0)
                : StatValueHelper.GetStatValue(data.CaseOpps.Cases, data.CaseOpps.Opps);
        }

        public NextHerosActionsStatData GetNexHerosAction(int id)
        {
            return GetData(id)?.NextHerosAction;
        }

        /// <summary>
        /// Options are matched by id; unmatched ones are added as clones.
        /// </summary>
        public BetSizingDataSet AddData(BetSizingDataSet dataSet)
        {
            if (dataSet.Items == null)
            {
                return this;
            }

            if (Items == null)
            {
                Items = new List<CasesOppsNextData>();
            }

            foreach (var otherData in dataSet.Items)
            {
                var data = GetData(otherData.Id);
                if (data == null)
                {
                    Items.Add(otherData.Clone());
                }
                else
                {
                    data.AddData(otherData);
                }
            }

            return this;
        }

        public BetSizingDataSet Clone()
        {
            return new BetSizingDataSet().AddData(this);
        }
    }
}
