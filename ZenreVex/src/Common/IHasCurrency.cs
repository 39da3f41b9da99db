/*
 * Implemented by objects that carry a currency from Currencies.
 */
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    public interface IHasCurrency
    {
        Currencies Currency { get; }
    }
}
