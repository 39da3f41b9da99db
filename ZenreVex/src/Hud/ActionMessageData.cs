/*
 * Holds one player's action in a game, keyed by game number and table handle, with the message
 * type kept in a backing field.
 */
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	public class ActionMessageData : IDynamicMessageData
	{
		private DynamicMessageTypes type;

		public string Nickname;

		public long GameNumber { get; set; }

		public ActionTypes ActionType;

		public double BetAmount;

		public nint TableHwnd { get; set; }

		public string OriginalMessage { get; set; }

		public DynamicMessageTypes Type
		{
			get => type;
			set => type = value;
		}

		public override string ToString()
		{
			// Semicolons separate game number, handle and the action part, which is
			// space-separated.
			return $"{GameNumber};{TableHwnd};{Nickname} {ActionType} {BetAmount}";
		}
	}
}
