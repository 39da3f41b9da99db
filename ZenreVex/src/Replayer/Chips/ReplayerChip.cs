/*
 * A value type pairing a chip amount with a file name; assignment copies both fields.
 */
namespace ZenreVex.Replayer.Chips
{
    public struct ReplayerChip
    {
        public double Value;
        public string FileName;
    }
}
