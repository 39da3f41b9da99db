using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.User.Dialog.ViewModel
{
    /// <summary>
    /// The mass clone dialog's window: OK gives the choices of its content, and is enabled only
    /// while they name the clones validly; Cancel gives null.
    /// </summary>
    public class MassCloneDialogWindowViewModel : DialogViewModel<MassCloneDialogResult>
    {
        public MassCloneDialogWindowViewModel(List<int> filters, MassCloneDialogResult initialDialogResult)
        {
            // A fresh result clones by parameters, in big blinds, and narrows nothing yet.
            if (!initialDialogResult.CloneByParameters && !initialDialogResult.CloneByCustomFilter)
            {
                initialDialogResult.CloneByParameters = true;
                initialDialogResult.IsStacksizeInBB = true;
            }
            initialDialogResult.EffStackOnFirstActionRange = initialDialogResult.EffStackOnFirstActionRange ?? Range.ZeroToInf;
            initialDialogResult.PlayersCount = initialDialogResult.PlayersCount ?? new Range(2, 10);

            Content = new MassCloneDialogViewModel(filters, initialDialogResult);
            Content.PropertyChanged += (s, e) => RaisePropertyChanged(nameof(Error));
        }

        public MassCloneDialogViewModel Content { get; }

        /// <summary>
        /// Why OK is disabled, or null.
        /// </summary>
        public string Error => Content.Error;

        protected override bool CanAccept()
        {
            return (Content.CloneByParameters || Content.CloneByCustomFilter) && Content.Error == null;
        }

        protected override MassCloneDialogResult GetResult()
        {
            return Content.GetModel();
        }
    }
}
