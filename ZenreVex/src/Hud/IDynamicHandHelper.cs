using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Turns one side program's messages about a table into the hand played there so far.
    /// </summary>
    public interface IDynamicHandHelper
    {
        /// <summary>The hand the message describes, or null when the message holds no usable hand.</summary>
        Hand OnReceived(string msg);

        /// <summary>What identifies the hand a message belongs to.</summary>
        string GetHandDynamicId(string msg);
    }
}
