namespace ZenreVex.Replayer
{
    /// <summary>The replayer moved from one state of the hand to another.</summary>
    public class ReplayerHandStateChangedEventArgs
    {
        public ReplayerHandStateChangedEventArgs(ReplayerHandState previousState, ReplayerHandState newState, bool isForward)
        {
            PreviousState = previousState;
            NewState = newState;
            IsForward = isForward;
        }

        /// <summary>Null when the state left is not known.</summary>
        public ReplayerHandState PreviousState { get; }
        public ReplayerHandState NewState { get; }
        public bool IsForward { get; }
    }
}
