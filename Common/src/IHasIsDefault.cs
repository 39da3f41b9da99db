namespace Common
{
    /// <summary>
    /// Tells whether the instance still holds the default values of its type.
    /// </summary>
    public interface IHasIsDefault
    {
        bool IsDefault();
    }
}
