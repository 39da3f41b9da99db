/*
 * Fills TableTitleData from another title format using short codes, so exactly one of IsOmaha and
 * IsHoldem is set, and only tournament titles get a buy-in.
 */
using System;
using System.Collections.Generic;
using ClientServerCommon;
using Common;
using static Common.StringExtensions;

namespace ZenreVex.Hud
{
  public class TableTitleDataHelperPAC : ITableTitleDataHelper
  {
    private static List<string> tourCityList = new List<string>
    {
      "Carmen", "Apatzingan", "Frisco", "Porto", "Leganes", "Balakovo", "Le Mans"
    };

    public TableTitleData GetData(string tableTitle)
    {
      var data = new TableTitleData
      {
        TableTitle = tableTitle,
        IsLimit = tableTitle.Contains("FLH"),
        IsTourney = tableTitle.Contains("SNG") || tableTitle.StartsWith("Tour") || tableTitle.Contains("Sit & Go"),
        IsOmaha = tableTitle.Contains("PLO"),
        IsHoldem = !tableTitle.Contains("PLO")
      };

      if (data.IsTourney)
        data.BuyinInCents = tableTitle.ParseDouble(0, null) / (tableTitle.Contains("¢") ? 100 : 1);

      return data;
    }
  }
}
