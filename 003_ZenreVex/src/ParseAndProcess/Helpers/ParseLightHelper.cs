using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Helpers
{
	public static class ParseLightHelper
	{
		/// <summary>
		/// Null when the text is in no known hand history format. Throws HandParsingException when
		/// it can't be read. Each player comes with his base statistics flags of the hand.
		/// </summary>
		public static HandLightParseResult ParseLight(string hh)
		{
			HandParseResult parsed = HhParsers.Parse(hh);
			if (parsed == null)
				return null;

			SetBaseStatsFlags(parsed);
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

		/// <summary>
		/// From the preflop actions: every player dealt in had the chance to put money in; he did
		/// when he called, bet or raised, and raised first-in or over others for PFR. He could limp
		/// when nobody had raised before his first decision (the big blind's check aside), and
		/// limped when that decision was a call.
		/// </summary>
		private static void SetBaseStatsFlags(HandParseResult parsed)
		{
			List<ActionParsedData> preflop = parsed.StreetsParseData.Where(x => x.Street == Streets.Preflop).SelectMany(x => x.Actions).ToList();
			foreach (PlayerParsedData player in parsed.PlayersParseData)
			{
				List<ActionParsedData> actions = preflop.Where(x => x.Nickname == player.Nickname).ToList();
				player.VpipOpp = !player.IsSittingOut;
				player.DidVpip = actions.Any(x => x.Type == ActionTypes.Call || x.Type == ActionTypes.Bet || x.Type == ActionTypes.Raise);
				player.DidPfr = actions.Any(x => x.Type == ActionTypes.Bet || x.Type == ActionTypes.Raise);

				ActionParsedData first = actions.FirstOrDefault();
				bool raisedBefore = first != null && preflop.TakeWhile(x => x != first).Any(x => x.Type == ActionTypes.Bet || x.Type == ActionTypes.Raise);
				player.LimpOpp = first != null && !raisedBefore && first.Type != ActionTypes.Check;
				player.DidLimp = player.LimpOpp && first.Type == ActionTypes.Call;
			}
		}
	}
}
