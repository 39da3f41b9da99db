/*
 * Holds the board for a live hand state in a single public field.
 */
namespace ZenreVex.Live.Entities
{
    public class BoardStateLive
    {
        public Board Board;
    }
}
