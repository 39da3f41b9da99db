using System.Collections.Generic;
using System.Security.Cryptography;

namespace ZenreVex.Common
{
    public static class IdHelper
    {
        private static readonly HashSet<int> IssuedIds = new HashSet<int>();

        /// <summary>
        /// A new positive entity id: random, so entities made on different machines (and packs)
        /// don't share ids, and never one this run has issued before.
        /// </summary>
        public static int GenerateUniqueId()
        {
            lock (IssuedIds)
            {
                int id;
                do
                {
                    id = RandomNumberGenerator.GetInt32(1, int.MaxValue);
                }
                while (!IssuedIds.Add(id));

                return id;
            }
        }
    }
}
