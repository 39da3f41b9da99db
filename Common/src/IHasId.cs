/*
 * Gives an object an integer Id to identify it by.
 */
namespace Common
{
    public interface IHasId
    {
        int Id { get; }
    }
}
