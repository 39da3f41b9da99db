/*
 * Snapshot of a hand's game type built from a ReportHandData. ToString gives a short label made of
 * the betting structure, stake, currency abbreviation and table size, plus optional cap and fast
 * tags.
 */
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
  public struct ReportGameType
  {
    public bool IsHoldem;

    public bool IsNoLimit;

    public bool IsPotLimit;

    public bool IsLimit;

    public bool IsCash;

    public bool IsTourney;

    public bool IsZoom;

    public bool IsCap;

    public int TableSize;

    public int BBAmount;

    public Currencies Currency;

    public static ReportGameType FromReportHandData(ReportHandData data)
    {
      var isTourney = data.IsTourney;
      var gt = new ReportGameType();
      // No limit is derived as neither limit nor pot limit.
      gt.IsNoLimit = !data.IsLimit && !data.IsPotLimit;
      gt.IsLimit = data.IsLimit;
      gt.IsPotLimit = data.IsPotLimit;
      gt.IsCash = !isTourney;
      gt.IsTourney = isTourney;
      gt.IsCap = data.IsCap;
      gt.IsZoom = data.IsZoom;
      // Hands that began with two players are labelled heads-up, whatever the table's seat count.
      gt.TableSize = data.InitialPlayersCount == 2 ? 2 : data.TableSize;
      gt.BBAmount = data.BBAmount;
      gt.Currency = data.Currency;
      return gt;
    }

    public override string ToString()
    {
      string str;
      if (IsLimit)
      {
        // Integer division truncates cents, so a BBAmount of 250 shows as 2 and 4.
        str = string.Format("LIM {0}{1}/{2}{3}, {4}", BBAmount / 100,
            Currency.ToAbbreviation(), BBAmount / 100 * 2, Currency.ToAbbreviation(), TableSize == 2 ? "HU" : TableSize + "max");
      }
      else
      {
        // A table size of 2 prints as HU; any other size prints as, for example, 6max.
        str = string.Format("{0}{1}{2}, {3}", IsNoLimit ? "NL " : IsLimit ? "LIM " : "PL ", BBAmount,
            Currency.ToAbbreviation(), TableSize == 2 ? "HU" : TableSize + "max");
      }

      if (IsCap)
      {
        str += ", CAP";
      }

      if (IsZoom)
      {
        str += ", Fast";
      }

      return str;
    }
  }
}
