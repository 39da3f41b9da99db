using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// Everything a room's hand history parser reads from one hand, before any processing. Null
	/// means the text did not say; Hand.Initialize picks the defaults.
	/// </summary>
	public class HandParseResult
	{
		public Rooms Room { get; set; }
		/// <summary>
		/// The room whose text format the hand was written in; differs from Room for converted hands.
		/// </summary>
		public Rooms HhFormatRoom { get; set; }
		public HhConverters? Converter { get; set; }
		public string Hh { get; set; }

		public long GameNumber { get; set; }
		public DateTime? DatePlayed { get; set; }
		public string TableName { get; set; }
		public int? TableNumber { get; set; }
		public int? TableSize { get; set; }
		public int? ButtonSeatNmb { get; set; }
		public string HeroName { get; set; }

		public double? SBAmount { get; set; }
		public double? BBAmount { get; set; }
		public double? SmallBetAmount { get; set; }
		public double? BigBetAmount { get; set; }
		public double? Ante { get; set; }
		public Currencies? Currency { get; set; }
		public double? Rake { get; set; }

		public bool? IsTourney { get; set; }
		public bool? IsOmaha { get; set; }
		public bool? IsLimit { get; set; }
		public bool? IsPotLimit { get; set; }
		public bool? IsCap { get; set; }
		public bool? IsZoom { get; set; }
		public bool? IsAnonimousTable { get; set; }
		public bool? ContainsRunItTwice { get; set; }
		public TournamentInfoParsedData TournamentInfo { get; set; }

		public List<PlayerParsedData> PlayersParseData { get; set; } = new List<PlayerParsedData>();
		public List<StreetParsedData> StreetsParseData { get; set; } = new List<StreetParsedData>();
	}
}
