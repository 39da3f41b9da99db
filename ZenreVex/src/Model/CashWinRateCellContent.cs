using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing the player's cash win rate; it shows a value even without text of its own.
    /// </summary>
    [ProtoContract]
    public class CashWinRateCellContent : TextCellContent
    {
        public override bool IsDefault() => false;
    }
}
