/*
 * Imports one parsed tournament summary into per-player stats. After a license gate, it stores the
 * tournament info, then walks the player list, picks which players to update, replaces each one's
 * stored summary entry and adjusts their tournament winnings. If an earlier entry for the
 * tournament exists and the tournament info has a buy-in, that entry's net prize and investment
 * are rolled back first, so a re-import replaces rather than adds. The new amounts are the prize
 * and BuyInWithRake times EntriesCount, e.g. 11 with 3 entries gives 33.
 */
using ZenreVex.ParseAndProcess.Entities;
using System;
using ZenreVex.Database;
using ZenreVex.Poker;
using ZenreVex.DataModel;
using System.Security.Cryptography;
using ZenreVex.Config;
using ZenreVex.Common;
using ClientServerCommon;
using Common;
using System.Runtime.CompilerServices;
using Gurock.SmartInspect;

namespace ZenreVex.Import.Helpers
{
    public partial class TournamentSummaryBuildHelper
    {
        private readonly IPsdForTournamentSummaryProvider _psdProvider;

        private readonly TournamentInfoRepository _tournamentInfoProvider;

        private static TrialInfo _trialInfo;
        
        private static SubscriptionInfo _subscriptionInfo;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateTicketOrSubscription(TournamentSummaryParseData summaryData)
        {
            // Trial and subscription answers are cached in statics shared by every instance; a
            // null answer leaves the cache empty, so the next call asks again.
            if (_trialInfo == null)
                _trialInfo = LicenseProvider.TrialInfoAnswer?.TrialInfo(global::Common.Workflow.Get<IEncryptedMessageSender>().Decryptor);
            if (_trialInfo != null && _trialInfo.IsActive && _trialInfo.DateEnds > DateTime.Now)
                return true;

            if (_subscriptionInfo is null)
                _subscriptionInfo = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(global::Common.Workflow.Get<IEncryptedMessageSender>().Decryptor);

            // Without an active trial, a subscription allows only buy-ins up to MaxBuyinInCents:
            // with a cap of 1000, a BuyIn of 1000 passes and 1001 fails.
            if (_subscriptionInfo != null)
                return summaryData.BuyIn <= _subscriptionInfo.MaxBuyinInCents;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildTournamentSummaryOrCatch(TournamentSummaryParseData summaryData, bool markPsdAsChangedByAutoImport = false)
        {
            try
            {
                BuildTournamentSummary(summaryData, markPsdAsChangedByAutoImport);
            }
            catch (Exception e)
            {
                // The exception is logged at Warning level and not rethrown; players updated
                // before the failure keep their changes.
                LogSessions.Main.LogExceptionUnique("in BuildTournamentSummary", e, null, Level.Warning);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildTournamentSummary(TournamentSummaryParseData summaryData, bool markPsdAsChangedByAutoImport = false)
        {
            if (!ValidateTicketOrSubscription(summaryData))
            {
                return;
            }
            var hero = ConfigHeronames.I.GetHeroname(summaryData.Room);

            // tournamentInfo may come back null, which turns off the rollback below.
            _tournamentInfoProvider.ImportTournamentSummary(summaryData, out var tournamentInfo);

            foreach (PlayerTournamentSummaryParseData playerData in summaryData.PlayerDatas)
            {
                // Throwing here stops the loop, leaving any later players unprocessed.
                if (String.IsNullOrWhiteSpace(playerData.Nickname))
                {
                    throw new InvalidOperationException("Nickname can't be null");
                }

                // With more than two players, non-hero players are skipped unless the tournament
                // is a satellite, or no hero name is configured and the summary came from PT4;
                // heads-up summaries update both players.
                if (!playerData.IsHero && summaryData.PlayerDatas.Count > 2 && playerData.Nickname != hero)
                {
                    if (!summaryData.IsSatellite && !(hero == null && summaryData.IsImportedFromPT4))
                        continue;
                }

                var psdData = _psdProvider.GetPsd(playerData.Nickname, summaryData.Room, summaryData.TournamentId);
                if (markPsdAsChangedByAutoImport)
                    psdData.IsChangedByAutoImport = true;
                psdData.TournamentSummaries.OverwriteSummary(summaryData.TournamentId, playerData, summaryData.StartDate, out var oldPtse);

                // abort all tournament money of previously imported tournament summary, if exists
                if (oldPtse != null && tournamentInfo != null && tournamentInfo.BuyIn.HasValue)
                {
                    var ourCurrency = tournamentInfo.Currency;
                    var theirCurrency = psdData.WinnningsSummary.TournamentsWinData.Currency;

                    // Old amounts are converted from the tournament's currency into the record's
                    // currency; an unknown invested total counts as 0.
                    psdData.WinnningsSummary.TournamentsWinData.RollbackTournament((oldPtse.Prize - oldPtse.Bounties).ConvertCurrencies(ourCurrency, theirCurrency),
                        (oldPtse.TotalMoneyInvested(tournamentInfo) ?? 0).ConvertCurrencies(ourCurrency, theirCurrency), 0);
                }

                // set tourney money
                psdData.WinnningsSummary.TournamentsWinData.OnFinishedTournament(playerData.Prize.ConvertCurrencies(summaryData.Currency, psdData.WinnningsSummary.TournamentsWinData.Currency),
                    summaryData.BuyInWithRake.ConvertCurrencies(summaryData.Currency, psdData.WinnningsSummary.TournamentsWinData.Currency) * playerData.EntriesCount);

                // In satellites the loop ends once the hero is processed, so players listed after
                // the hero are not updated.
                if (summaryData.IsSatellite && playerData.Nickname == hero)
                    return;
            }
        }
    }
}
