using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandList
{
    /// <summary>
    /// Tells a hand view whose hand it is shown for: the player in focus of each hand of the list.
    /// </summary>
    public interface IFocusedPlayerProvider
    {
        /// <summary>
        /// The nickname of the player in focus in the hand.
        /// </summary>
        string GetPlayerInFocus(Hand hand);
    }
}
