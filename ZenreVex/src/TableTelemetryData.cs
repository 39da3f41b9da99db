/*
 * Holds a table's game type, size and stakes in cents; FromHand fills it from a Hand, and GameType
 * and LimitInfo build a new object from these fields on every read.
 */
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex
{
  public class TableTelemetryData
  {
    public bool IsLimit;
    public bool IsNoLimit;
    public bool IsPotLimit;
    public bool IsCap;
    public bool IsOmaha;

    public int TableSize;
    public bool IsTourney;
    public bool IsZoom;
    public int BuyInInCents;
    public int BigBlindInCents;
    public Rooms Room;

    /// <summary>
    /// Hold'em is simply the opposite of Omaha, and the player range has TableSize at both ends.
    /// </summary>
    public GameType GameType =>
      new GameType
      {
        IsHoldem = !IsOmaha,
        IsOmaha = IsOmaha,
        IsNoLimit = IsNoLimit,
        IsLimit = IsLimit,
        IsPotLimit = IsPotLimit,
        IsCash = !IsTourney,
        IsTourney = IsTourney,
        IsZoom = IsZoom,
        IsCap = IsCap,
        IsNoLimitOrPotLimit = IsNoLimit || IsPotLimit,
        PlayersInHandRange = new Range(TableSize, TableSize)
      };

    /// <summary>
    /// The limit and no-limit cash flags stay false for any tournament.
    /// </summary>
    public LimitInfo LimitInfo =>
      new LimitInfo()
      {
        IsTourney = this.IsTourney,
        IsLimitCash = this.IsLimit && !this.IsTourney,
        IsNoLimitCash = this.IsNoLimit && !this.IsTourney,
        BuyInInCents = this.BuyInInCents,
        BbInCents = this.BigBlindInCents
      };

    /// <summary>
    /// No-limit is inferred as neither pot limit nor limit; the buy-in is 0 for cash games or a
    /// null TournamentInfo, and the big blind is 0 for tournaments, e.g. BBAmount 0.5 gives 50.
    /// </summary>
    public static TableTelemetryData FromHand(Hand hand)
    {
      return new TableTelemetryData
      {
        IsLimit = hand.IsLimit,
        IsNoLimit = !hand.IsPotLimit && !hand.IsLimit,
        IsPotLimit = hand.IsPotLimit,
        IsCap = hand.IsCap,
        IsOmaha = hand.IsOmaha,
        TableSize = hand.TableSize,
        IsTourney = hand.IsTourney,
        IsZoom = hand.IsZoom,
        //Branching to avoid crash when TournamentInfo is null  
        BuyInInCents = hand.IsTourney && hand.TournamentInfo!=null ? (int)(hand.TournamentInfo.BuyIn * 100) : 0,
        BigBlindInCents = hand.IsTourney ? 0 : (int)(hand.BBAmount * 100),
        Room = hand.Room
      };
    }
  }
}
