/*
 * Decides, hand by hand, whether a report hand passes the current ReportFilter, and keeps a
 * running session length across successive calls. Hands must arrive in date order, because each
 * call measures the gap from the previous hand. Cash hands are checked against the hand filter
 * alone. Tournament hands are also checked against their rebuy count and tournament info, and the
 * list-type flags can skip each of those two checks.
 */
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;
using System;

namespace ZenreVex.DataView
{
  public partial class ReportFilterHelper
  {
    private readonly bool _isTourney;

    private readonly PlayerStatisticsData _stats;

    private ReportFilter _filter;

    private bool _allowZeroHands;

    private bool _isHandsList;

    private bool _isSessionsList;

    private TournamentInfoRepository _tournamentInfoRepository;

    private TimeSpan _currentSessionLength;

    private DateTime _lastHandDate;

    public ReportFilter ReportFilter
    {
      get
      {
        return _filter;
      }

      set
      {
        _filter = value;
      }
    }

    public bool ProcessReportHandData(ReportHandData data)
    {
      if (!_allowZeroHands)
      {
        // A gap longer than the allowed inactivity starts a new session at zero length. Otherwise
        // the gap is added, so hands 5 and then 7 minutes apart grow the length to 5 and then 12
        // minutes.
        if (data.Date - _lastHandDate > SessionsHelper.MaxInactiveIntervalInSession)
        {
          _currentSessionLength = new TimeSpan(0);
        }
        else
        {
          _currentSessionLength += data.Date - _lastHandDate;
        }

        _lastHandDate = data.Date;
      }

      // Cash hands skip the rebuy and tournament checks. When zero-hand rows are allowed, the
      // session-length range is ignored, matching the tracking skipped above.
      if (!_isTourney)
      {
        return ReportFilter.ReportHandDataFilter.Hits(data) && (_allowZeroHands || ReportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes.Contains(_currentSessionLength.TotalMinutes));
      }

      if (!_isSessionsList)
      {
        PlayerTournamentSummary ptData = _stats.TournamentSummaries.GetSummary(data.TournamentId);
        // A tournament without a summary counts as zero rebuys.
        int rebuys = ptData == null ? 0 : ptData.RebuysCount;
        if (!ReportFilter.RebuysRange.Contains(rebuys))
        {
          return false;
        }
      }

      if (!_isHandsList)
      {
        TournamentInfo tournament = _tournamentInfoRepository.Get(data.TournamentId);
        // Hands whose tournament is not found in the repository are rejected.
        if (tournament == null || !ReportFilter.TournamentInfoFilter.Hits(tournament))
        {
          return false;
        }
      }

      if (!ReportFilter.ReportHandDataFilter.Hits(data))
      {
        return false;
      }

      if (_allowZeroHands)
      {
        return true;
      }

      return ReportFilter.ReportHandDataFilter.CurrentSessionLengthMinutes.Contains(_currentSessionLength.TotalMinutes);
    }
  }
}
