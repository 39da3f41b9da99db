/*
 * Tracks one table window's open span; WasOpened moves both bounds 10 ms earlier, and a default
 * ClosedDate leaves the span open-ended.
 */
using System;

namespace ZenreVex
{
  public class PlayedTableData
  {
    public IntPtr Hwnd;
    public TableTelemetryData TelemetryData;

    public DateTime OpenedDate;
    public DateTime ClosedDate;

    public bool WasOpened(DateTime dateTime)
    {
      return OpenedDate.AddMilliseconds(-10) <= dateTime && (ClosedDate == default(DateTime) || dateTime < ClosedDate.AddMilliseconds(-10));
    }
  }
}
