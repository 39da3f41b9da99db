using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// The view model of a modal dialog: it raises Closed when the user is done, with Result
    /// holding the answer (default for a cancelled dialog).
    /// </summary>
    public interface IDialogViewModel<out TResult>
    {
        event Action Closed;

        TResult Result { get; }
    }
}
