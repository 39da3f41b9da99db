using ZenreVex.Model;

namespace ZenreVex.ParseAndProcess;

public partial class Hand
{
    /// <summary>
    /// The user's game type option the hand's stats are kept under; set when its stats are built.
    /// </summary>
    public GameTypeOption GameTypeOption { get; set; }
}
