/*
 * Implemented by objects that must react to a reported double-click.
 */
namespace Common
{
    public interface IDoubleClickObserver
    {
        void OnDoubleClick();
    }
}
