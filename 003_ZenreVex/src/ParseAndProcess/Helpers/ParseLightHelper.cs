using System;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess.Helpers
{
	public static class ParseLightHelper
	{
		/// <summary>
		/// Null when the text is in no known hand history format. Throws HandParsingException when
		/// it can't be read.
		/// </summary>
		public static HandLightParseResult ParseLight(string hh)
		{
			if (!PokerStarsHhParser.CanParse(hh))
				return null;

			HandParseResult parsed = new PokerStarsHhParser().Parse(hh);
			return new HandLightParseResult
			{
				GameNumber = parsed.GameNumber,
				Room = parsed.Room,
				DatePlayed = parsed.DatePlayed,
				HH = hh,
				PlayersParseData = parsed.PlayersParseData,
			};
		}

		/// <summary>
		/// As ParseLight, but a hand that can't be read is logged and gives null.
		/// </summary>
		public static HandLightParseResult ParseLightOrCatch(string hh)
		{
			try
			{
				return ParseLight(hh);
			}
			catch (Exception e)
			{
				LogSessions.Import.LogExceptionUnique("in ParseLightHelper.ParseLightOrCatch", e);
				return null;
			}
		}
	}
}
