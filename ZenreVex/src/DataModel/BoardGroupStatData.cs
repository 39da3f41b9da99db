using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Cases and opportunities of a stat on boards of one board group, with the profit of its
    /// cases and what hero did next on them.
    /// </summary>
    [ProtoContract]
    public class BoardGroupStatData
    {
        [ProtoMember(1)]
        public byte BoardGroupId;

        [ProtoMember(2)]
        public ushort Cases;

        [ProtoMember(3)]
        public ushort Opportunites;

        [ProtoMember(4)]
        public double ActionProfit;

        [ProtoMember(5)]
        public NextHerosActionsStatData NextHerosActions;

        public BoardGroupStatData()
        {
        }

        public BoardGroupStatData(byte boardGroupId)
        {
            BoardGroupId = boardGroupId;
        }

        public NextHerosActionsStatData GetNextHerosActionsStatData()
        {
            if (NextHerosActions == null)
            {
                NextHerosActions = new NextHerosActionsStatData();
            }

            return NextHerosActions;
        }

        public BoardGroupStatData AddData(BoardGroupStatData data)
        {
            Cases += data.Cases;
            Opportunites += data.Opportunites;
            ActionProfit += data.ActionProfit;

            if (data.NextHerosActions != null)
            {
                if (NextHerosActions == null)
                {
                    NextHerosActions = data.NextHerosActions.Clone();
                }
                else
                {
                    NextHerosActions.AddData(data.NextHerosActions);
                }
            }

            return this;
        }

        public BoardGroupStatData Clone()
        {
            return new BoardGroupStatData(BoardGroupId).AddData(this);
        }
    }
}
