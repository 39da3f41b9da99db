using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataModel;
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
		/// The base statistics flags of the players of a built hand, as the light parse sets them.
		/// </summary>
		public static List<PlayerBaseStatsData> GetBaseStatsData(Hand hand)
		{
			List<(string Nickname, ActionTypes Type)> preflop = hand.StreetDatas.Where(x => x.Street == Streets.Preflop).SelectMany(x => x.Actions)
				.Select(x => (x.Nickname, x.Type)).ToList();
			return hand.Players.Select(x =>
			{
				var data = new PlayerBaseStatsData { Nickname = x.Nickname };
				SetBaseStatsFlags(data, x.IsSittingOut, preflop);
				return data;
			}).ToList();
		}

		private static void SetBaseStatsFlags(HandParseResult parsed)
		{
			List<(string Nickname, ActionTypes Type)> preflop = parsed.StreetsParseData.Where(x => x.Street == Streets.Preflop).SelectMany(x => x.Actions)
				.Select(x => (x.Nickname, x.Type)).ToList();
			foreach (PlayerParsedData player in parsed.PlayersParseData)
				SetBaseStatsFlags(player, player.IsSittingOut, preflop);
		}

		/// <summary>
		/// From the preflop actions: every player dealt in had the chance to put money in; he did
		/// when he called, bet or raised, and raised first-in or over others for PFR. He could limp
		/// when nobody had raised before his first decision (the big blind's check aside), and
		/// limped when that decision was a call.
		/// </summary>
		private static void SetBaseStatsFlags(PlayerBaseStatsData player, bool isSittingOut, List<(string Nickname, ActionTypes Type)> preflop)
		{
			List<int> own = Enumerable.Range(0, preflop.Count).Where(i => preflop[i].Nickname == player.Nickname).ToList();
			player.VpipOpp = !isSittingOut;
			player.DidVpip = own.Any(i => preflop[i].Type == ActionTypes.Call || preflop[i].Type == ActionTypes.Bet || preflop[i].Type == ActionTypes.Raise);
			player.DidPfr = own.Any(i => preflop[i].Type == ActionTypes.Bet || preflop[i].Type == ActionTypes.Raise);

			bool raisedBefore = own.Count > 0 && preflop.Take(own[0]).Any(x => x.Type == ActionTypes.Bet || x.Type == ActionTypes.Raise);
			player.LimpOpp = own.Count > 0 && !raisedBefore && preflop[own[0]].Type != ActionTypes.Check;
			player.DidLimp = player.LimpOpp && preflop[own[0]].Type == ActionTypes.Call;
		}
	}
}
