/*
 * Protobuf-serialisable set of hand criteria used to test individual ReportHandData rows. Hits
 * applies the criteria in sequence and rejects a hand at the first miss. It hands action checks to
 * ActionFilter, the time-of-day window to HitsDatePlayedHour and seat distance to
 * HitsDistanceToFish. Boolean flags and zero position masks mean no restriction, so only set flags
 * narrow the match. HitsAllHands reports whether every criterion is at its neutral value, and
 * Equals compares the criteria field by field.
 */
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using ProtoBuf;
using System;

namespace ZenreVex.DataView
{
  [ProtoContract]
  public partial class ReportHandDataFilter : IEquatable<ReportHandDataFilter>
  {
    [ProtoMember(1)]
    public Rooms? Room;

    [ProtoMember(2)]
    public Range FishCount;

    [ProtoMember(3)]
    public Range BbAmount;

    [ProtoMember(4)]
    public bool IsZoom;

    [ProtoMember(5)]
    public bool IsCap;

    [ProtoMember(6)]
    public bool IsLimit;

    [ProtoMember(7)]
    public bool IsPotLimit;

    [ProtoMember(8)]
    public Range PlayersInHand;

    [ProtoMember(9)]
    public Range TableSize;

    [ProtoMember(10)]
    public Range InitialStacksize;

    [ProtoMember(11)]
    public bool? WentToShowdown;

    [ProtoMember(12)]
    public int? DistanceToFish;

    [ProtoMember(13)]
    public Range MaxFishVpip;

    [ProtoMember(14)]
    public bool IsNoLimit;

    [ProtoMember(15)]
    public bool IsHoldem;

    [ProtoMember(16)]
    public bool IsOmaha;

    [ProtoMember(17)]
    public Range CurrentSessionLengthMinutes;

    [ProtoMember(18)]
    public PreflopRangeHoldem PreflopRange;

    [ProtoMember(19)]
    public bool WonHand;

    [ProtoMember(20)]
    public bool SomeonePostedBlindsOutOfQueue;

    [ProtoMember(21)]
    public ReportHandDataActionFilter ActionFilter;

    [ProtoMember(22)]
    public Positions PlayerPositions;

    [ProtoMember(23)]
    public Positions PositionsOfFirstRaiser;

    [ProtoMember(24)]
    public bool IsInPositionFlop;

    [ProtoMember(25)]
    public bool IsOutOfPositionFlop;

    [ProtoMember(26)]
    public bool IsRegularTable;

    [ProtoMember(27)]
    public int DatePlayedHourLeft;

    /// <summary>
    /// IsRequired makes protobuf-net write this value even when it is zero.
    /// </summary>
    [ProtoMember(28, IsRequired = true)]
    public int DatePlayedHourRight;

    public static ReportHandDataFilter Default = new ReportHandDataFilter();

    public bool Hits(ReportHandData data)
    {
      if (!ActionFilter.Hits(data))
      {
        return false;
      }

      // A zero mask means any position. Otherwise the hand's position must share a flag with the
      // mask.
      if (PlayerPositions != 0 && !PlayerPositions.Intersect(data.Position))
      {
        return false;
      }

      // When a raiser-position mask is set, hands with no preflop raiser are rejected.
      if (PositionsOfFirstRaiser != 0 && (data.PositionOfFirstRaiser == null || !PositionsOfFirstRaiser.Intersect(data.PositionOfFirstRaiser.Value)))
      {
        return false;
      }

      // Each flop-position flag restricts only when set; a false flag accepts either value.
      if (IsInPositionFlop && !data.IsInPositionFlop || IsOutOfPositionFlop && !data.IsOutOfPositionFlop)
      {
        return false;
      }

      // A null Room means any room. The NoLimit flag accepts hands that are neither limit nor pot
      // limit, and the Holdem flag accepts any non-Omaha hand. BbAmount is compared with the
      // dollar-or-chip amount rather than the raw BBAmount.
      if (!((Room == null || data.Room == Room.Value) &&
          FishCount.Contains(data.FishCount) &&
          BbAmount.Contains(data.BbAmountInDollarsOrChips) &&
          (!IsZoom || data.IsZoom) &&
          (!IsCap || data.IsCap) &&
          (!IsRegularTable || data.IsRegularTable) &&
          (!IsLimit || data.IsLimit) &&
          (!IsPotLimit || data.IsPotLimit) &&
          (!IsNoLimit || (!data.IsLimit && !data.IsPotLimit)) &&
          (!IsHoldem || !data.IsOmaha)))
      {
        return false;
      }

      if (IsOmaha && !data.IsOmaha || !PlayersInHand.Contains(data.InitialPlayersCount))
      {
        return false;
      }

      // Initial stack is measured in big blinds. The cast to double keeps fractions, so 1550 chips
      // at a 100 big blind gives 15.5 rather than 15.
      if (!TableSize.Contains(data.TableSize) || !InitialStacksize.Contains((double)data.InitialStackSize / data.BBAmount))
      {
        return false;
      }

      // A null WentToShowdown accepts both outcomes.
      if (WentToShowdown.HasValue && data.WentToSd != WentToShowdown.Value)
      {
        return false;
      }

      // The vpip criterion applies only when MaxFishVpip does not overlap Range.ZeroTo100 by
      // Range.Overlaps. When it applies, hands without any fish are rejected.
      if (!MaxFishVpip.Overlaps(Range.ZeroTo100) &&
          (data.FishCount <= 0 || !MaxFishVpip.Contains(data.MaxFishVpip)))
      {
        return false;
      }

      if (DistanceToFish.HasValue && !HitsDistanceToFish(data.Position, data.FishPositions, data.InitialPlayersCount, data.FishCount))
      {
        return false;
      }

      // The hole-card cell number indexes the preflop range, and hands with unknown hole cards
      // fail whenever a range is set.
      if (PreflopRange != null && (!data.HoleCardsCellNmb.HasValue || !PreflopRange.Range[data.HoleCardsCellNmb.Value]))
      {
        return false;
      }

      return HitsDatePlayedHour(data.Date);
    }

    public bool HitsDatePlayedHour(DateTime datePlayed)
    {
      // Both bounds at zero disable the hour check.
      if (DatePlayedHourLeft == 0 && DatePlayedHourRight == 0)
      {
        return true;
      }

      // Bounds are inclusive, so 9 to 17 passes hours 9 through 17.
      if (DatePlayedHourLeft <= DatePlayedHourRight)
      {
        return DatePlayedHourLeft <= datePlayed.Hour && datePlayed.Hour <= DatePlayedHourRight;
      }

      // A left bound above the right wraps past midnight: 22 to 3 passes hours 22, 23, 0, 1, 2 and
      // 3.
      return DatePlayedHourLeft <= datePlayed.Hour || datePlayed.Hour <= DatePlayedHourRight;
    }

    public bool HitsAllHands()
    {
      // Ranges are compared with those of a freshly built filter, so the neutral range values come
      // from the class's own defaults.
      var defFilter = new ReportHandDataFilter();

      if (ActionFilter.HitsAllHands() &&
          !IsInPositionFlop &&
          !IsOutOfPositionFlop &&
          Room == null &&
          PositionsOfFirstRaiser == 0 &&
          PlayerPositions == 0 &&
          FishCount.Overlaps(defFilter.FishCount) &&
          BbAmount.Overlaps(defFilter.BbAmount) &&
          PlayersInHand.Overlaps(defFilter.PlayersInHand) &&
          TableSize.Overlaps(defFilter.TableSize) &&
          InitialStacksize.Overlaps(defFilter.InitialStacksize) &&
          DistanceToFish == null &&
          MaxFishVpip.Overlaps(defFilter.MaxFishVpip) &&
          WentToShowdown == null &&
          IsPotLimit == false &&
          IsNoLimit == false &&
          IsHoldem == false &&
          IsOmaha == false &&
          IsCap == false &&
          IsLimit == false &&
          IsZoom == false &&
          IsRegularTable == false &&
          CurrentSessionLengthMinutes.Overlaps(defFilter.CurrentSessionLengthMinutes) &&
          (PreflopRange == null || PreflopRange.IsEmpty) &&
          DatePlayedHourRight == 0)
      {
        // The hour window counts as neutral only when both bounds are zero, as in
        // HitsDatePlayedHour.
        return DatePlayedHourLeft == 0;
      }

      return false;
    }

    private bool HitsDistanceToFish(Positions position, Positions fishPosition, int tableSize, int fishCount)
    {
      // Distance is defined only when there is exactly one fish whose position is known.
      if (fishPosition == 0 || fishCount != 1)
      {
        return false;
      }

      // Distances beyond half the player count are rejected. After integer division the limit is 3
      // with 6 players and 4 with 9.
      if (Math.Abs(DistanceToFish.Value) > tableSize / 2)
      {
        return false;
      }

      // The player's position is shifted by the signed distance around the table, and the result
      // must share a flag with the fish position.
      var actualFishPosition = position.GetPositionShifted(DistanceToFish.Value, tableSize);
      return (fishPosition & actualFishPosition) > 0;
    }

    public bool Equals(ReportHandDataFilter other)
    {
      // Compares each criterion Hits reads, plus the session-length range. PreflopRange goes
      // through the static Equals, so two nulls count as equal.
      if (PlayersInHand.Equals(other.PlayersInHand) &&
          TableSize.Equals(other.TableSize) &&
          InitialStacksize.Equals(other.InitialStacksize) &&
          WentToShowdown == other.WentToShowdown &&
          DistanceToFish == other.DistanceToFish &&
          MaxFishVpip.Equals(other.MaxFishVpip) &&
          IsNoLimit == other.IsNoLimit &&
          IsHoldem == other.IsHoldem &&
          IsOmaha == other.IsOmaha &&
          CurrentSessionLengthMinutes.Equals(other.CurrentSessionLengthMinutes) &&
          Equals(PreflopRange, other.PreflopRange) &&
          DatePlayedHourRight == other.DatePlayedHourRight &&
          ActionFilter.Equals(other.ActionFilter) &&
          Room == other.Room &&
          IsInPositionFlop == other.IsInPositionFlop &&
          IsOutOfPositionFlop == other.IsOutOfPositionFlop &&
          PositionsOfFirstRaiser == other.PositionsOfFirstRaiser &&
          PlayerPositions == other.PlayerPositions &&
          FishCount.Equals(other.FishCount) &&
          BbAmount.Equals(other.BbAmount) &&
          IsZoom == other.IsZoom &&
          IsCap == other.IsCap &&
          IsRegularTable == other.IsRegularTable &&
          IsLimit == other.IsLimit &&
          IsPotLimit == other.IsPotLimit)
      {
        return DatePlayedHourLeft == other.DatePlayedHourLeft;
      }

      return false;
    }
  }
}
