/*
 * Describes one player's seat, position, starting stack and sitting-out state.
 */
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	public class PlayerMessageData
	{
		public string Nickname;

		public int SeatNmb;

		public Positions Position;

		public double InitialStacksize;

		public bool IsSittingOut;

		public override string ToString()
		{
			// A null hole adds nothing, so the suffix appears only when sitting out.
			return $@"{Nickname}, {SeatNmb}, {InitialStacksize}, {Position}{(IsSittingOut ? ", seating out" : null)}";
		}
	}
}
