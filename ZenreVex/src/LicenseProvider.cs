/*
 * Decides whether a hand falls within what the current licence allows, and reports the filter
 * packs the user has bought. The static answers from the server hold encrypted data that is
 * decrypted on each check. The trial is checked first, then the subscription's stake limits.
 * Purchased pack ids are decrypted once and kept in a cache. Pack names are looked up in the
 * Filter repository, so that repository must be registered before any pack is listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using ZenreVex.License;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using TrialInfo = ClientServerCommon.TrialInfo;

namespace ZenreVex
{
	public partial class LicenseProvider
	{
		/// <summary>
		/// Each answer is decrypted on demand with a decryptor; a null answer makes the matching
		/// check fall through.
		/// </summary>
		public static LicenseInfoAnswer LicenseInfoAnswer;
		public static TrialInfoAnswer TrialInfoAnswer;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool Hits(Hand hand)
		{
			var decryptor = Workflow.Get<IEncryptedMessageSender>().Decryptor;

			// An active, unexpired trial allows every hand regardless of stakes.
			if (TrialInfoAnswer != null)
			{
				var trialInfo = TrialInfoAnswer.TrialInfo(decryptor);

				if (trialInfo.IsActive && trialInfo.DateEnds > DateTime.Now)
					return true;
			}

			if (LicenseInfoAnswer != null)
			{
				var subscriptionInfo =
					LicenseInfoAnswer.SubscriptionInfo(decryptor);

				if (subscriptionInfo.IsActive && subscriptionInfo.DateEnds > DateTime.Now)
				{
					if (hand.IsTourney)
					{
						// Stakes are multiplied by 100 to compare with limits in cents: a 5.50
						// buy-in gives 550, which is allowed when MaxBuyinInCents is at least 550.
						return hand.TournamentInfo.BuyIn * 100 <= subscriptionInfo.MaxBuyinInCents;
					}

					if (hand.IsLimit)
					{
						return hand.BBAmount * 100 <= subscriptionInfo.LimCashMaxBb;
					}

					return hand.BBAmount * 100 <= subscriptionInfo.NlCashMaxBb;
				}
			}

			// With neither an active trial nor an active subscription, this overload allows
			// nothing.
			return false;
		}

		/// <summary>
		/// Runs the same checks as the other overload, but on already-decrypted info that may be
		/// null, and with a different fallback.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool Hits(Hand hand, TrialInfo trialInfo, SubscriptionInfo subscriptionInfo)
		{
			if (trialInfo != null && trialInfo.IsActive && trialInfo.DateEnds > DateTime.Now)
				return true;

			if (subscriptionInfo != null && subscriptionInfo.IsActive && subscriptionInfo.DateEnds > DateTime.Now)
			{
				if (hand.IsTourney)
					return hand.TournamentInfo.BuyIn * 100 <= subscriptionInfo.MaxBuyinInCents;

				if (hand.IsLimit)
					return hand.BBAmount * 100 <= subscriptionInfo.LimCashMaxBb;

				return hand.BBAmount * 100 <= subscriptionInfo.NlCashMaxBb;
			}

			// Without a valid licence, small stakes still pass: tourney buy-ins up to 9, limit big
			// blinds up to 1 and no-limit big blinds up to 0.25, each with a small tolerance for
			// floating-point error. A no-limit hand with a 0.50 big blind returns false.
			return hand.IsTourney && hand.TournamentInfo.BuyIn <= 9 + 0.001
				   || hand.IsTourney == false && hand.IsLimit && hand.BBAmount <= 1 + 0.001
				   || hand.IsTourney == false && hand.IsLimit == false && hand.BBAmount <= 0.25 + 0.00001;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static async Task<bool> IsAllowedForAsync(Rooms room, string nickname, SubscriptionInfo subscriptionInfo)
		{
			// Only a subscription tied to a nickname is handed to IsAllowedFor as a separate task;
			// unbound subscriptions pass at once. subscriptionInfo must not be null.
			if (!subscriptionInfo.IsBoundToNickname)
				return true;

			return await Task.Factory.StartNew(() => { return IsAllowedFor(room, nickname, subscriptionInfo); });
		}

		static LicenseProvider()
		{
			AllowedNicknames = new List<NicknameRoom>();
			ProhibitedNickanmes = new List<NicknameRoom>();
			syncRoot = new object();
		}

		/// <summary>
		/// Filled from the first non-null packs info and reused afterwards, so a later change to
		/// LicenseInfoAnswer does not alter it.
		/// </summary>
		private static HashSet<string> purchasedPacksIds;
		/// <summary>
		/// Used for pack information, separate from the decryptor that Hits obtains from Workflow.
		/// </summary>
		public static RSACryptoServiceProvider Decryptor;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsPackPurchased(string packId)
		{
			if (purchasedPacksIds == null)
			{
				if (LicenseInfoAnswer != null)
				{
					var purchasedPacksInfo = LicenseInfoAnswer.PurchasedPacksInfo(Decryptor);

					if (purchasedPacksInfo != null)
						purchasedPacksIds = purchasedPacksInfo.GetActivePacksIds().ToHashSet();
				}
			}

			// Still null when there is no licence answer or no packs info, in which case no pack
			// counts as purchased.
			if (purchasedPacksIds == null)
				return false;

			return purchasedPacksIds.Contains(packId);
		}

		/// <summary>
		/// This is a lazy iterator: nothing is decrypted until it is enumerated, and lifetime packs
		/// are yielded before subscribed ones. Each name comes from the first Filter with that
		/// PackId, or the raw id if none matches.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<PurchasedPackageInfo> GetPurchasedPacksInfo()
		{
			var purchasedPacksInfo =
				LicenseInfoAnswer?.PurchasedPacksInfo(Decryptor);

			var lifetimePacksIds = purchasedPacksInfo?.PurchasedPacksIds;

			if (lifetimePacksIds != null)
			{
				foreach (var lifetimePack in lifetimePacksIds)
				{
					yield return new PurchasedPackageInfo
					{
						IsLifetime = true,
						Name = Workflow.GetOrThrow<Repository<Filter>>().ListObjects.FirstOrDefault(x => x.PackId == lifetimePack)?.PackName ??
							   lifetimePack
					};
				}
			}

			var subscribedPacks =
				LicenseInfoAnswer?.PurchasedPacksInfo(Decryptor)?.SubscribedPacks;

			if (subscribedPacks != null)
			{
				foreach (var subscription in subscribedPacks)
				{
					yield return new PurchasedPackageInfo
					{
						DaysLeft = subscription.DaysLeft,
						Name = Workflow.GetOrThrow<Repository<Filter>>().ListObjects.FirstOrDefault(x => x.PackId == subscription.PackId)?.PackName ??
							   subscription.PackId,
						IsLifetime = false
					};
				}
			}
		}

		/// <summary>
		/// Both lists are created empty by the static constructor, so callers never see them as
		/// null.
		/// </summary>
		public static List<NicknameRoom> AllowedNicknames;
		public static List<NicknameRoom> ProhibitedNickanmes;
		private static object syncRoot;
	}
}
