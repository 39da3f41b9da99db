/*
 * Keeps running tournament totals: prizes, buy-ins, bounties, tournament and buy-in counts, and
 * the sum of prize-to-buy-in ratios behind ROI. OnFinishedTournament or the summary-based Add
 * record a tournament, AddBounty and OnDidRebuy adjust totals, and RollbackTournament takes one
 * back out. Money sums move only when the buy-in is positive, while counts move regardless, so
 * free entries count without touching money.
 */
#region

using System;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ProtoBuf;

#endregion

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class TournamentsWinData
    {

        [ProtoMember(1)]
        public double Prizes { get; private set; }
        /// <summary>
        ///     бабки от конкретных KO. Включается в вонинги, но для гросса сетим отдельно это значение.
        /// </summary>
        [ProtoMember(2)]
        public double Bounties { get; set; }
        [ProtoMember(3)]
        public double BuyIns { get; private set; }
        [ProtoMember(4)]
        public int CompletedTournamentsCount { get; private set; }
        [ProtoMember(5)]
        public int HandsCount { get; set; }
        [ProtoMember(7)]
        public int BuyinsCount { get; private set; }

        /// <summary>
        /// Sum of prize divided by buy-in over recorded tournaments, so a 30 prize on a 10 buy-in
        /// adds 3.
        /// </summary>
        [ProtoMember(8)]
        public double ReturnedBuyinsCount { get; private set; }

        /// <summary>
        /// Average return per buy-in minus one: prizes of 30 and 0 on two 10 buy-ins give (3 - 2) /
        /// 2 = 0.5; with no buy-ins this is 0/0, NaN.
        /// </summary>
        public double Roi => (ReturnedBuyinsCount - BuyinsCount) / BuyinsCount;

        /// <summary>
        /// Read from global config on each access, not stored or serialized.
        /// </summary>
        public Currencies Currency => ConfigCurrencies.I.MainCurrency;

        /// <summary>
        /// Maps the NaN of an empty aggregate to 0; the 0.5 above becomes 50.
        /// </summary>
        public double RoiInPercents => double.IsNaN(Roi) ? 0 : Roi * 100;

        public double NetWon => Prizes - BuyIns;
        

        public void OnFinishedTournament(double prize, double buyIn)
        {
            if (buyIn > 0)
            {
                Prizes += prize;
                BuyIns += buyIn;
                ReturnedBuyinsCount += prize/buyIn;
            }
            CompletedTournamentsCount++;
            BuyinsCount++;
        }

        /// <summary>
        /// Undoes a recorded tournament, so the amounts passed must match those recorded for the
        /// sums to return to their earlier values; the bounties argument is taken from Bounties
        /// only.
        /// </summary>
        public void RollbackTournament(double prize, double buyInSum, double bounties)
        {
            BuyinsCount--;
            if (buyInSum > 0)
            {
                Prizes -= prize;
                BuyIns -= buyInSum;
                ReturnedBuyinsCount -= prize / buyInSum;
                Bounties -= bounties;
            }
            CompletedTournamentsCount--;
        }

        /// <summary>
        /// A bounty counts as prize money and as extra returned buy-ins: 5 on a 10 buy-in adds 0.5;
        /// counts stay unchanged.
        /// </summary>
        public void AddBounty(double bounty, double buyIn)
        {
            if (buyIn > 0)
            {
                Prizes += bounty;

                ReturnedBuyinsCount += bounty / buyIn;
                Bounties += bounty;
            }
        }

        /// <summary>
        /// Rebuys raise cost and buy-in count but not ReturnedBuyinsCount, so they lower Roi.
        /// </summary>
        public void OnDidRebuy(double rebuyAmount, int rebuysCount)
        {
            if (rebuyAmount > 0 && rebuysCount > 0)
            {
                BuyIns += rebuyAmount;
                BuyinsCount += rebuysCount;
            }
        }

        public void Add(TournamentsWinData data)
        {
            Prizes += data.Prizes;
            BuyIns += data.BuyIns;
            ReturnedBuyinsCount += data.ReturnedBuyinsCount;
            Bounties += data.Bounties;
            CompletedTournamentsCount += data.CompletedTournamentsCount;
            BuyinsCount += data.BuyinsCount;
            HandsCount += data.HandsCount;
        }

        /// <summary>
        /// Converts the summary's amounts from the tournament's currency into the given one,
        /// records the tournament and returns this for chaining; throws ArgumentNullException on a
        /// null summary or tournament info.
        /// </summary>
        public TournamentsWinData Add(PlayerTournamentSummary summary, TournamentInfo tournamentInfo, Currencies currency)
        {
            if (summary == null) throw new ArgumentNullException("summary");
            if (tournamentInfo == null) throw new ArgumentNullException("tournamentInfo");


            var prize = summary.Prize.ConvertCurrencies(tournamentInfo.Currency, currency);
            var bounties = summary.Bounties.ConvertCurrencies(tournamentInfo.Currency, currency);

            // A null invested total becomes 0, which skips the money sums below.
            var buyIn = summary.TotalMoneyInvested(tournamentInfo)?.ConvertCurrencies(tournamentInfo.Currency, currency) ?? 0;

            if (buyIn > 0)
            {
                Prizes += prize;
                BuyIns += buyIn;
                ReturnedBuyinsCount += prize / buyIn;
                Bounties += bounties;
            }

            CompletedTournamentsCount++;
            BuyinsCount++;
            HandsCount += summary.HandsCount;
            return this;
        }

        /// <summary>
        /// The initializer can set the private setters because it runs inside the class.
        /// </summary>
        public TournamentsWinData Clone()
        {
            TournamentsWinData newData = new TournamentsWinData
            {
                Prizes = Prizes,
                Bounties = Bounties,
                BuyIns = BuyIns,
                CompletedTournamentsCount = CompletedTournamentsCount,
                HandsCount = HandsCount,
                BuyinsCount = BuyinsCount,
                ReturnedBuyinsCount = ReturnedBuyinsCount
            };

            return newData;
        }


    }
}
