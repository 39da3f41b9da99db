namespace ZenreVex.Common
{
    /// <summary>
    /// A view model that takes dropped payloads of type T: OnDragOver tells whether it takes this
    /// one, Receive takes it.
    /// </summary>
    public interface IDropReceiver<T>
    {
        bool OnDragOver(T data);

        void Receive(T data);
    }
}
