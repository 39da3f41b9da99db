namespace ZenreVex.Hud
{
    /// <summary>
    /// Where the hand a HUD shows came from.
    /// </summary>
    public enum HandSources
    {
        /// <summary>Built from a side program's live messages while the hand is played.</summary>
        Dynamic,

        /// <summary>Read from the room's hand history files by the auto import.</summary>
        AutoImport,

        /// <summary>Shown in the replayer.</summary>
        Replayer
    }
}
