/*
 * Turns the next word read from a string reader into a poker action type and stores it on the
 * Action field.
 */
using System;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public class ActionStrokeReader
	{
		private readonly Parsers.StringReader reader;
		public readonly PlayerParsedData Player;

		public ActionParsedData Action;

		public Parsers.StringReader Reader
		{
			get { return this.reader; }
		}

		/// <summary>
		/// Consumes one word, and both verb forms ("call" and "calls") map to the same type; an
		/// unrecognised word leaves Action.Type as it was.
		/// </summary>
		public ActionStrokeReader ReadActionType()
		{
			var s = this.reader.ReadWord();
			switch (s)
			{
				case "calls":
				case "call":
					this.Action.Type = ActionTypes.Call;
					break;
				case "fold":
				case "folds":
					this.Action.Type = ActionTypes.Fold;
					break;
				case "raise":
				case "raises":
					this.Action.Type = ActionTypes.Raise;
					break;
				case "bet":
				case "bets":
					this.Action.Type = ActionTypes.Bet;
					break;
				case "check":
				case "checks":
					this.Action.Type = ActionTypes.Check;
					break;
			}
			// Returns this reader so further read steps can be chained.
			return this;
		}
	}
}
