/*
 * Evaluates boolean expression strings with NCalc on their lowercased text and remembers each
 * result by the exact input string. Results go into one of two static dictionaries, split at 25
 * characters, and each dictionary is locked while it is checked and filled.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using NCalc;


namespace ZenreVex
{
    public class HandStrengthExpressionHelper
    {
        /// <summary>
        /// Neither cache ever removes entries, so each distinct string stays for the process
        /// lifetime.
        /// </summary>
        public static Dictionary<string, bool> ShortCache = new Dictionary<string, bool>();
        public static Dictionary<string, bool> LongCache = new Dictionary<string, bool>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Evaluate(string expression)
        {
            // A null expression throws here. Lengths 4 and 5 return fixed results without parsing
            // or caching.
            if (expression.Length == 4)
            {
                return true;
            }

            if (expression.Length == 5)
            {
                return false;
            }

            // A 26-character string skips this branch and uses LongCache.
            if (expression.Length <= 25)
            {
                bool res;

                lock (ShortCache)
                {
                    // Checked under the lock because another thread may add the key meanwhile, and
                    // Add throws on a duplicate.
                    if (ShortCache.ContainsKey(expression))
                    {
                        return ShortCache[expression];
                    }

                    // Keys keep the original case, so "X>1" and "x>1" are cached separately. If
                    // NCalc or ToBoolean throws, nothing is cached.
                    res = System.Convert.ToBoolean(new Expression(expression.ToLower(), EvaluateOptions.NoCache).Evaluate());
                    ShortCache.Add(expression, res);
                }

                return res;
            }

            bool result;

            lock (LongCache)
            {
                if (LongCache.ContainsKey(expression))
                {
                    return LongCache[expression];
                }

                result = System.Convert.ToBoolean(new Expression(expression.ToLower(), EvaluateOptions.NoCache).Evaluate());
                LongCache.Add(expression, result);
            }

            return result;
        }
    }
}
