namespace Common
{
    /// <summary>
    /// A typed deep copy.
    /// </summary>
    public interface ICloneable<out T>
    {
        T Clone();
    }
}
