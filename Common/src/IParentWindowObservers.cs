/*
 * Callbacks for objects that must act when their parent window loads or closes.
 */
namespace Common
{
    public interface IParentWindowClosingObserver
    {
        void OnParentWindowClosing();
    }

    public interface IParentWindowLoadedObserver
    {
        void OnParentWindowLoaded();
    }
}
