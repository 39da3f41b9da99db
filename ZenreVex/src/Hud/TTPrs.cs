/*
 * Builds TableTitleData from a table-window title by substring tests, then reads one stake:
 * ParseBuyIn for tournaments, ParseBb otherwise, so only one of the two is set.
 */
using System;
using Common;
using static Common.StringExtensions;

namespace ZenreVex.Hud
{
  public class TTPrs : ITableTitleDataHelper
  {
    public ClientServerCommon.TableTitleData GetData(string tableTitle)
    {
      var data = new ClientServerCommon.TableTitleData { TableTitle = tableTitle };
      // Drops the character before the first '-', e.g. 'Abc - x' gives 'Abc'; with no '-' the
      // length is negative and Substring throws.
      data.TableName = tableTitle.Substring(0, tableTitle.IndexOf("-", StringComparison.Ordinal) - 1);
      data.IsCap = tableTitle.Contains("CAP");
      data.IsTourney = tableTitle.Contains("Tournament");
      data.IsZoom = tableTitle.Contains(" Zoom ");

      data.IsLimit = (tableTitle.Contains("Limit") || tableTitle.Contains("FL")) && !tableTitle.Contains("No Limit") &&
                     !tableTitle.Contains("Pot Limit") && !tableTitle.Contains("NL") && !tableTitle.Contains("PL");
      data.IsOmaha = tableTitle.Contains("Omaha Pot Limit");
      data.IsHoldem = !tableTitle.Contains("Omaha");

      data.IsPotLimit = tableTitle.Contains("Pot Limit");

      if (data.IsTourney)
        data.BuyinInCents = ParseBuyIn(tableTitle);
      else
        data.BBAmount = ParseBb(tableTitle, data.IsLimit);

      return data;
    }

    public int? ParseBuyIn(string tableTitle)
    {
      if (tableTitle.Contains("FPP") || tableTitle.Contains(" Points ") || tableTitle.Contains("Free "))
        return 0;

      var buyinsLower = tableTitle.ToLower();

      // Checked before the special-event test, because 'the big' would otherwise match this title
      // and return 0.
      if (tableTitle.Contains("The Big $22"))
        return 2200;

      var hasSat = tableTitle.Contains(" Sat:");

      bool isSpecialEvent;

      if (hasSat)
        isSpecialEvent = false;
      else
        isSpecialEvent = buyinsLower.Contains("sunday million") || buyinsLower.Contains("sunday storm") || buyinsLower.Contains("the big");

      if (isSpecialEvent)
        return 0;

      // Reads the number after 'Sat' for satellites, else after '$'; without that marker the
      // result is null, and values over 5000 count as 0, e.g. 2.5 gives 250 cents.
      var parsed = tableTitle.Contains(hasSat ? "Sat:" : "$") ? tableTitle.ParseDouble(hasSat ? "Sat" : "$") : (double?) null;

      if (parsed == null)
        return null;
      if (parsed > 5000)
        return 0;

      return (int) (parsed.Value * 100);
    }

    public int ParseBb(string tableTitle, bool isLimit)
    {
      var parsed = (int) (tableTitle.ParseDouble("/") * 100);

      // Limit values are halved, e.g. 50 becomes 25.
      if (isLimit)
        parsed /= 2;

      return parsed;
    }
  }
}
