/*
 * Pairs a source value of type T with its clone, set through public fields or the constructor.
 */
namespace ZenreVex.Common
{
  public class MultiEntityClonedEventArgs<T>
  {
    public T Source;
    public T Clon;

    public MultiEntityClonedEventArgs()
    {
    }

    public MultiEntityClonedEventArgs( T source,
                                       T clon )
    {
      Source = source;
      Clon   = clon;
    }
  }
}
