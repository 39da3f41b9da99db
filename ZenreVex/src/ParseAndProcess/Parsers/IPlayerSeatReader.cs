namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// Reads a player's seat line ("Seat 3: nick (1500 in chips)") of a room's hand history.
	/// </summary>
	public interface IPlayerSeatReader
	{
		PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize);
	}
}
