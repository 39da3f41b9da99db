using System;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Base of the dialog view models with OK and Cancel: OK closes with the answer GetResult
    /// gives, while CanAccept allows it; Cancel closes with no answer.
    /// </summary>
    public abstract class DialogViewModel<TResult> : ObservableObject, IDialogViewModel<TResult>
    {
        public event Action Closed;

        public TResult Result { get; private set; }

        public ICommand OkCommand => new RelayCommand(() => Close(GetResult()), CanAccept);

        public ICommand CancelCommand => new RelayCommand(() => Close(default(TResult)));

        protected abstract TResult GetResult();

        protected virtual bool CanAccept()
        {
            return true;
        }

        protected void Close(TResult result)
        {
            Result = result;
            Closed?.Invoke();
        }
    }
}
