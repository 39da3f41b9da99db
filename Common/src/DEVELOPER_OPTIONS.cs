namespace Common
{
    /// <summary>
    /// Switches for developers' runs; all off in a normal run.
    /// </summary>
    public static class DEVELOPER_OPTIONS
    {
        /// <summary>
        /// Leaves the stat case and opportunity counts out of the statistics being built.
        /// </summary>
        public static bool STAT_OFF;
    }
}
