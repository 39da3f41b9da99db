using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Entities.ParseParts
{
	/// <summary>
	/// The actions of one street in order, with the board cards dealt on it ("AhKs2d" on the flop,
	/// one card on the turn and river, null preflop).
	/// </summary>
	public class StreetParsedData
	{
		public Streets Street { get; set; }
		public string NewBoardCards { get; set; }
		public List<ActionParsedData> Actions { get; set; } = new List<ActionParsedData>();
	}
}
