/*
 * Returns hands parsed from one fixed PokerStars hand history file for any table handle, and
 * reports every table as having hands.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Import;

public class HandsOnTableProviderDebug() : IHandsOnTableProvider
{
    /// <summary>
    /// The path joins the current working directory with a backslash-separated relative path, so it
    /// resolves only when run from the expected folder.
    /// </summary>
    public List<ParseAndProcess.Hand>? GetLastHandsOnTable(nint tableHwnd) =>
        HandsFromFilesProvider.GetHandsFromFile(Environment.CurrentDirectory +
                                                @"\TestData\TestHandHistory\PokerStars\AutoImport\PS_NL100_EUR_SH_2013_8_3_2x7qlw_17.txt").ToList();

    public bool HasHandsOnTable(nint tableHwnd) => true;
}
