/*
 * Storage for range reports keyed by report id. It saves, reads and lists headers, and saves,
 * checks for, deletes and clears report data. GetReportData loads the data for one game type
 * option and reports progress to an IReportLoadingObserver.
 */
using System.Collections.Generic;

namespace ZenreVex.RangeResearch
{
    public interface IRangeResearchDbService
    {
        void SaveReport(RangeReportResult result);

        RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, IReportLoadingObserver observer);

        bool HasData(int reportId);

        void DeleteReport(int reportId);

        RangeReportResultHeader GetReportHeader(int reportId);

        IEnumerable<RangeReportResultHeader> GetAllReportHeaders();

        void ClearReportsData();

        void SaveReportHeader(RangeReportResultHeader header);
    }
}
