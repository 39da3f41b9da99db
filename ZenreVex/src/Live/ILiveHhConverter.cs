using ZenreVex.Live.Entities;

namespace ZenreVex.Live
{
    /// <summary>
    /// Writes a hand played live as the text of a room's hand history.
    /// </summary>
    public interface ILiveHhConverter
    {
        string Convert(HandStateLive state);
    }
}
