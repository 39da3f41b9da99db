/*
 * Protobuf-serialisable tournament criteria covering buy-in, starting stack in big blinds, bounty,
 * room, table size and entrant count. Hits tests a TournamentInfo against these criteria,
 * HitsAllHands tells whether each one is neutral, and Equals compares them field by field.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;
using System;

namespace ZenreVex.DataView
{
  [ProtoContract]
  public partial class TournamentInfoFilter : IEquatable<TournamentInfoFilter>
  {
    [ProtoMember(1)]
    public Range BuyIn;

    [ProtoMember(2)]
    public Range InitialStacksizeInBb;

    [ProtoMember(3)]
    public bool HasBounty;

    [ProtoMember(4)]
    public Rooms? Room;

    [ProtoMember(5)]
    public Range TableSize;

    [ProtoMember(6)]
    public Range TotalPlayers;

    public bool HitsAllHands()
    {
      // Neutral means buy-in, stack and entrant ranges that overlap zero to infinity, a table-size
      // range that overlaps 2 to 10, no bounty flag and no room.
      if (BuyIn.Overlaps(Range.ZeroToInf) && InitialStacksizeInBb.Overlaps(Range.ZeroToInf) && !HasBounty && !Room.HasValue && TableSize.Overlaps(new Range(2, 10)))
      {
        return TotalPlayers.Overlaps(Range.ZeroToInf);
      }

      return false;
    }

    public bool Hits(TournamentInfo info)
    {
      // A tournament with an unknown buy-in or starting stack passes that criterion only when the
      // filter's range overlaps zero to infinity. A known value must lie inside the range.
      if ((!info.BuyIn.HasValue ? BuyIn.Overlaps(Range.ZeroToInf) : BuyIn.Contains((double)info.BuyIn.Value)) &&
          (!info.InitialStacksizeInBb.HasValue ? InitialStacksizeInBb.Overlaps(Range.ZeroToInf) : InitialStacksizeInBb.Contains(info.InitialStacksizeInBb.Value)) &&
          (!HasBounty || info.HasBounty) &&
          (!Room.HasValue || Room.Value == info.Room) &&
          TableSize.Contains(info.TableSize))
      {
        return TotalPlayers.Contains(info.TotalPlayers);
      }

      return false;
    }

    public bool Equals(TournamentInfoFilter other)
    {
      if (BuyIn.Equals(other.BuyIn) &&
          InitialStacksizeInBb.Equals(other.InitialStacksizeInBb) &&
          HasBounty == other.HasBounty &&
          Room == other.Room &&
          TableSize.Equals(other.TableSize))
      {
        return TotalPlayers.Equals(other.TotalPlayers);
      }

      return false;
    }
  }
}
