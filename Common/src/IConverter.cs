/*
 * Converts a value of one type into a value of another type.
 */
namespace Common
{
    public interface IConverter<TIn, TOut>
    {
        TOut Convert(TIn obj);
    }
}
