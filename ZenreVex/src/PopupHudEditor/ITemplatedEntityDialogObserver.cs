/*
 * Receives either a custom value or a chosen Template of the same reference type T.
 */
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public interface ITemplatedEntityDialogObserver<T> where T : class
    {
        void OnApplyCustomEntityExecute(T customValue);
        void OnApplyTemplateExecute(Template<T> template);
    }
}
