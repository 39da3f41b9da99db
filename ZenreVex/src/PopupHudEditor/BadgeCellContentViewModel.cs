/*
 * View model for a popup HUD cell that shows a badge and can link a popup to it. SetModel copies
 * the badge id, name and popup flag from the model. GetModel writes back only the popup assignment
 * and leaves the badge untouched. Clone, clone-and-replace and edit all pass EntityId to
 * MultiEntityCellContentHelper<Badge>. Switching IsPopupAssigned on creates the popup dialog view
 * model on first use, seeded from Model.AssignedPopupId.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class BadgeCellContentViewModel : ViewModelBase<BadgeCellContent>, IMultiEntityContainer<Badge>, IMultiEntityContainer, IMultiEntityCellContent, IHasCloneExecute, IHasCloneAndReplaceExecute, IHasEditExecute
    {
        #region Methods

        public override void SetModel(BadgeCellContent model)
        {
            EntityId = model.Badge.Id;
            Name = model.Badge.Name;
            IsPopupAssigned = model.IsPopupAssigned;
        }


        public override BadgeCellContent GetModel(BadgeCellContent model)
        {
            // The popup counts as assigned only when the flag is on and the dialog holds a nonzero
            // id. For example, flag true with dialog id 0 stores false.
            model.IsPopupAssigned = this.IsPopupAssigned && (this.AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            if (model.IsPopupAssigned)
            {
                // AssignedPopupId is written only when the popup is assigned, so an unassigned
                // model keeps whatever id it already had.
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
            }
            return model;
        }

        private void OnMultiEntitySaved(Badge model)
        {
            // Saves of other badges are ignored, so only the cell showing the saved badge
            // refreshes its name.
            if (model.Id == EntityId)
            {
                EntityId = model.Id;
                Name = model.Name;
            }
        }

        #endregion
        #region IMultiEntityContainer

        private string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private int entityId;
        public int EntityId
        {
            get => entityId;
            set
            {
                entityId = value;
                RaisePropertyChanged(nameof(EntityId));
            }
        }

        private bool isPopupAssigned;

        public bool IsPopupAssigned
        {
            get => isPopupAssigned;
            set
            {
                isPopupAssigned = value;
                // The dialog is built once and kept when the flag turns off, so switching back on
                // restores the earlier choice instead of reseeding it.
                if (value && AssignedPopupDialog is null)
                {
                    AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                }
                RaisePropertyChanged(nameof(IsPopupAssigned));
            }
        }

        private AssignedPopupDialogViewModel assignedPopupDialog;

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get => assignedPopupDialog;
            set
            {
                assignedPopupDialog = value;
                RaisePropertyChanged(nameof(AssignedPopupDialog));
            }
        }

        public object CloneExecute()
        {
            return new MultiEntityCellContentHelper<Badge>().CloneExecute(EntityId);
        }

        public object CloneAndReplaceExecute()
        {
            var entity = new MultiEntityCellContentHelper<Badge>().CloneExecute(EntityId);
            // When cloning yields nothing, the cell keeps its current badge and null is returned
            // to the caller.
            if (entity is null) return entity;
            // The cell switches to the new clone's id, so later edits and saves apply to the copy.
            EntityId = entity.Id;

            return entity;
        }

        public void EditExecute()
        {
            new MultiEntityCellContentHelper<Badge>().EditExecute(EntityId);
        }

        #endregion
    }
}
