using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// What an import needs of a hand before it is built: which hand it is, when it was played, who
	/// played it, and its text.
	/// </summary>
	public class HandLightParseResult
	{
		public long GameNumber { get; set; }
		public Rooms Room { get; set; }
		public DateTime? DatePlayed { get; set; }
		public string HH { get; set; }
		public List<PlayerParsedData> PlayersParseData { get; set; }
	}
}
