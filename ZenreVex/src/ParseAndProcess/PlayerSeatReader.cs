/*
 * Reads a seat number, a nickname and, optionally, a stack size from one line, in that order, as
 * each step continues where the previous one stopped.
 */
namespace ZenreVex.ParseAndProcess
{
    using System;

    using ZenreVex.ParseAndProcess.Parsers;

    public class PlayerSeatReader : IPlayerSeatReader
    {
        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize)
        {
            PlayerParsedData playerParsedData = new PlayerParsedData();
            int? num = reader.Skip(5).ReadInt();
            // Value throws if ReadInt returned null.
            playerParsedData.SeatNmb = num.Value;
            // The nickname runs up to the last '(' in the line, so any earlier parentheses stay
            // part of it.
            playerParsedData.Nickname = reader.Skip(2).ReadUntil(reader.Stroke.LastIndexOf('(')).TrimEnd(Array.Empty<char>());
            var result = playerParsedData;

            if (readStacksize)
            {
                result.Stacksize = reader.Skip(1).ReadDouble();
            }

            return result;
        }
    }
}
