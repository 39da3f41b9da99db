using System.Collections.Generic;
using ZenreVex.Hud;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// The messages a side program sent about one table's hand so far, from which a dynamic hand is
	/// built. IndexOverall counts sequences of all tables, IndexOnTable those of this table, so a
	/// stale sequence can be told from a newer one.
	/// </summary>
	public class DynamicMessagesSequence
	{
		public SideSoftware SideSoftware { get; set; }
		public int IndexOverall { get; set; }
		public int IndexOnTable { get; set; }
		public List<string> Messages { get; set; } = new List<string>();

		public string IndexString => $"#{IndexOverall} (#{IndexOnTable} on table)";

		public override string ToString()
		{
			return $"{SideSoftware} {IndexString}\r\n{string.Join("\r\n", Messages)}";
		}
	}
}
