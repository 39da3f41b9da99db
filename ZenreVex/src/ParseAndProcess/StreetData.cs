using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// One street of a hand: the board cards dealt on it and its actions in order.
	/// </summary>
	public class StreetData
	{
		public StreetData(StreetParsedData parsedData)
		{
			Street = parsedData.Street;
			NewBoardCards = parsedData.NewBoardCards;
			Actions = parsedData.Actions.Select(x => new ActionInHand(x, Street)).ToList();
		}

		public Streets Street { get; }
		public string NewBoardCards { get; }
		public List<ActionInHand> Actions { get; }
	}
}
