namespace Common
{
    /// <summary>
    /// Gives a new instance with the default values of the type.
    /// </summary>
    public interface IHasDefault<out T>
    {
        T Default();
    }
}
