using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// One action as read from a hand history. Amount is what the action adds to the player's
	/// investment on the street (for a raise, the raise-to total less what the player had already put in).
	/// </summary>
	public class ActionParsedData
	{
		public string Nickname { get; set; }
		public ActionTypes Type { get; set; }
		public double Amount { get; set; }
		public bool IsAllin { get; set; }
	}
}
