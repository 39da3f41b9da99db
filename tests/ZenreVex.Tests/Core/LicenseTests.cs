/*
 * Tests how LicenseProvider decides whether a hand is covered, using subscription, trial and pack
 * answers built in the encrypted form the provider reads. Each test writes answers into static
 * LicenseProvider state. So the constructor registers a sender carrying the test key and clears
 * the answers, and Dispose restores everything saved in _before. The "CoreState" collection keeps
 * these tests from running in parallel with others in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using ClientServerCommon;
using Common;
using Xunit;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Tests.Core
{
    /// <summary>
    /// Which hands the licence lets through. The server's answers are built as the server
    /// sends them: the protobuf message encrypted in RSA blocks with this client's key, here a key
    /// made by the test.
    /// </summary>
    [Collection("CoreState")]
    public class LicenseTests : IDisposable
    {
        /// <summary>
        /// 1024 bits means 128-byte RSA blocks, which sets the chunk size in Encrypt.
        /// </summary>
        private readonly RSACryptoServiceProvider _key = new RSACryptoServiceProvider(1024);

        /// <summary>
        /// Registered as the IEncryptedMessageSender, carrying the test key as its Decryptor.
        /// </summary>
        private sealed class Session : IEncryptedMessageSender
        {
            public RSACryptoServiceProvider Decryptor { get; set; }
        }

        /// <summary>
        /// Read and written by reflection because this private static field keeps its value between
        /// tests; the packs test clears it.
        /// </summary>
        private static readonly FieldInfo PacksCache = typeof(LicenseProvider).GetField("purchasedPacksIds", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly CoreHands.Registrations _registrations = new CoreHands.Registrations();
        /// <summary>
        /// A field initialiser, so the snapshot holds the values from before the constructor clears
        /// the answers.
        /// </summary>
        private readonly (LicenseInfoAnswer, TrialInfoAnswer, RSACryptoServiceProvider, object) _before =
            (LicenseProvider.LicenseInfoAnswer, LicenseProvider.TrialInfoAnswer, LicenseProvider.Decryptor, PacksCache.GetValue(null));

        public LicenseTests()
        {
            _registrations.Add<IEncryptedMessageSender>(new Session { Decryptor = _key });
            (LicenseProvider.LicenseInfoAnswer, LicenseProvider.TrialInfoAnswer) = (null, null);
        }

        public void Dispose()
        {
            _registrations.Dispose();
            (LicenseProvider.LicenseInfoAnswer, LicenseProvider.TrialInfoAnswer, LicenseProvider.Decryptor) = (_before.Item1, _before.Item2, _before.Item3);
            PacksCache.SetValue(null, _before.Item4);
        }

        private byte[] Encrypt<T>(T message)
        {
            byte[] plain = ProtoHelper.SerializeToBytes(message);
            // RSA with PKCS#1 v1.5 padding (the false argument) takes at most the block size minus
            // 11 bytes, 128 - 11 = 117 here. A 300-byte message is cut into 117, 117 and 66 bytes
            // and becomes three 128-byte blocks written one after another.
            int chunk = _key.KeySize / 8 - 11;
            using (var encrypted = new MemoryStream())
            {
                for (int i = 0; i < plain.Length; i += chunk)
                    encrypted.Write(_key.Encrypt(plain.Skip(i).Take(chunk).ToArray(), false));
                return encrypted.ToArray();
            }
        }

        /// <summary>
        /// The asserts fit caps in cents: 100 admits a no-limit big blind of $1, and 550 a total
        /// buy-in of $5.50.
        /// </summary>
        private static SubscriptionInfo Subscription(bool isActive, int days) => new SubscriptionInfo
        {
            IsActive = isActive,
            DateEnds = DateTime.Now.AddDays(days),
            NlCashMaxBb = 100,
            LimCashMaxBb = 50,
            MaxBuyinInCents = 550,
        };

        /// <summary>
        /// Invariant formatting keeps a decimal point in stakes such as 0.02, whatever the current
        /// culture.
        /// </summary>
        private static Hand NoLimit(double bb) => CoreHands.Walk(FormattableString.Invariant($"Hold'em No Limit (${bb / 2}/${bb} USD)"), bb / 2, bb);
        private static Hand Limit => CoreHands.Walk("Hold'em Limit ($1/$2 USD)");
        private static Hand Tourney(string buyIn) => CoreHands.Walk("Tournament #123, " + buyIn + " USD Hold'em No Limit - Level I (10/20)", 10, 20);

        [Fact]
        public void SubscriptionFromTheServerAnswerCapsEachKindOfGame()
        {
            LicenseProvider.LicenseInfoAnswer = new LicenseInfoAnswer { EncryptedSubscriptionInfo = Encrypt(Subscription(true, 30)) };

            // The showdown hand's $1 big blind is within the cap and $2 is not; the $1/$2 limit
            // game exceeds the limit cap; $5 + $0.50 reaches the 550 buy-in cap exactly and $6
            // goes over it.
            Assert.True(LicenseProvider.Hits(CoreHands.ParseShowdown()));
            Assert.False(LicenseProvider.Hits(NoLimit(2)));
            Assert.False(LicenseProvider.Hits(Limit));
            Assert.True(LicenseProvider.Hits(Tourney("$5+$0.50")));
            Assert.False(LicenseProvider.Hits(Tourney("$5+$1")));
        }

        [Fact]
        public void ActiveTrialLetsEveryHandThroughUntilItEnds()
        {
            // An active trial that has not ended lets even a $200 big blind through; with no
            // subscription answer, an ended trial lets nothing through, not even $0.02.
            LicenseProvider.TrialInfoAnswer = new TrialInfoAnswer { EncryptedTrialInfo = Encrypt(new TrialInfo { IsActive = true, DateEnds = DateTime.Now.AddDays(1) }) };
            Assert.True(LicenseProvider.Hits(NoLimit(200)));

            LicenseProvider.TrialInfoAnswer = new TrialInfoAnswer { EncryptedTrialInfo = Encrypt(new TrialInfo { IsActive = true, DateEnds = DateTime.Now.AddDays(-1) }) };
            Assert.False(LicenseProvider.Hits(NoLimit(0.02)));
            // The three-argument overload takes the trial directly instead of reading the stored
            // answer.
            Assert.True(LicenseProvider.Hits(NoLimit(200), new TrialInfo { IsActive = true, DateEnds = DateTime.Now.AddDays(1) }, null));
        }

        [Fact]
        public void WithoutAnActivePlanOnlyTheThreeArgumentOverloadHasFreeLimits()
        {
            // An inactive subscription gives no free allowance through the one-argument call.
            LicenseProvider.LicenseInfoAnswer = new LicenseInfoAnswer { EncryptedSubscriptionInfo = Encrypt(Subscription(false, 30)) };
            Assert.False(LicenseProvider.Hits(NoLimit(0.02)));

            SubscriptionInfo expired = Subscription(true, -1);
            // With a null trial and an expired subscription, free limits apply: a no-limit big
            // blind up to 0.25, the $1/$2 limit game, and a total buy-in of $9 but not $10.
            Assert.True(LicenseProvider.Hits(NoLimit(0.25), null, expired));
            Assert.False(LicenseProvider.Hits(NoLimit(0.5), null, expired));
            Assert.True(LicenseProvider.Hits(Limit, null, expired));
            Assert.True(LicenseProvider.Hits(Tourney("$8+$1"), null, null));
            Assert.False(LicenseProvider.Hits(Tourney("$9+$1"), null, null));
        }

        [Fact]
        public void PacksArePurchasedForGoodOrWhileTheirSubscriptionHasDaysLeft()
        {
            // The cached pack ids are cleared so the answer set below is read; with no answer at
            // all, no pack counts.
            PacksCache.SetValue(null, null);
            LicenseProvider.Decryptor = _key;
            Assert.False(LicenseProvider.IsPackPurchased("lifetime"));

            LicenseProvider.LicenseInfoAnswer = new LicenseInfoAnswer
            {
                EncryptedPurchasedPacksInfo = Encrypt(new PurchasedPacksInfo
                {
                    PurchasedPacksIds = new List<string> { "lifetime" },
                    SubscribedPacks = new List<PackSubscriptionInfo> { new PackSubscriptionInfo { PackId = "monthly", DaysLeft = 3 }, new PackSubscriptionInfo { PackId = "ended", DaysLeft = 0 } },
                }),
            };

            // A pack in PurchasedPacksIds counts for good, a subscribed pack only while DaysLeft
            // is above 0, and an unlisted id never.
            Assert.True(LicenseProvider.IsPackPurchased("lifetime"));
            Assert.True(LicenseProvider.IsPackPurchased("monthly"));
            Assert.False(LicenseProvider.IsPackPurchased("ended"));
            Assert.False(LicenseProvider.IsPackPurchased("other"));
        }
    }
}
