using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Tells regulars (players who play tight and often) from the rest.
    /// </summary>
    public interface IRegHelper
    {
        bool IsReg(NicknameRoom player);
    }
}
