/*
 * Edits one Filter through five tab view models that SetModel builds over the same model instance,
 * and keeps the tab the user last selected in SetelectedTab. SetModel must run first, since the
 * tabs, the name and the flags all come from it. Undo and redo are sent to the selected tab when
 * it carries its own UndoRedoManager, and GetModel collects the name, each tab's part and the
 * diagram flag back into a Filter. Renames are written to the repository as soon as Name changes,
 * while everything else is saved through SaveExecute.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Editor for one filter; it combines the five tabs and carries the name, lock state and
    /// diagram option.
    /// </summary>
    public partial class FilterViewModel : ViewModelBase<Filter>
    {
        public UndoRedoManager UndoRedoManager;

        /// <summary>
        /// Stays null until SetModel first assigns Name, and the setter relies on that null to tell
        /// the first load from a rename.
        /// </summary>
        private string name;

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Blank or whitespace names are ignored, so the previous name stays.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                // Setting the same name again does nothing: no repository save and no
                // PropertyChanged.
                if (this.name != value)
                {
                    // A null current name means this is the first assignment from SetModel, which
                    // must not write to the repository; later renames persist at once through the
                    // stored entity.
                    if (this.name != null)
                    {
                        // Looks up the stored filter by the Id of the current Model; if none is
                        // found the new name is kept in memory only and nothing is saved.
                        var entity = Workflow.Get<Repository<Filter>>().GetById(this.Model.Id);
                        if (entity != null)
                        {
                            entity.Name = value;
                            entity.SaveEntity();
                        }
                    }

                    // The field is updated even when the repository lookup found no entity, so the
                    // view shows the new name either way.
                    name = value;
                    base.RaisePropertyChanged("Name");
                }
                
            }
        }

        private bool isNameInEditMode;

        /// <summary>
        /// Turned on by RenameCommand; the setter raises PropertyChanged on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool IsNameInEditMode
        {
            get
            {
                return isNameInEditMode;
            }
            set
            {
                isNameInEditMode = value;
                base.RaisePropertyChanged("IsNameInEditMode");
            }
        }

        private FilterActionTabViewModel actionTab;

        public FilterActionTabViewModel ActionTab
        {
            get
            {
                return this.actionTab;
            }
            set
            {
                this.actionTab = value;
                this.RaisePropertyChanged("ActionTab");
            }
        }

        private HandStrengthTabViewModel handStrengthTab;

        public HandStrengthTabViewModel HandStrengthTab
        {
            get
            {
                return this.handStrengthTab;
            }
            set
            {
                this.handStrengthTab = value;
                this.RaisePropertyChanged("HandStrengthTab");
            }
        }

        private PreflopTabViewModel preflopTab;

        public PreflopTabViewModel PreflopTab
        {
            get
            {
                return this.preflopTab;
            }
            set
            {
                this.preflopTab = value;
                this.RaisePropertyChanged("PreflopTab");
            }
        }

        private BetSizingTabViewModel betSizing;

        public BetSizingTabViewModel BetSizing
        {
            get
            {
                return this.betSizing;
            }
            set
            {
                this.betSizing = value;
                this.RaisePropertyChanged("BetSizing");
            }
        }

        private FilterGroupsTabViewModel groups;

        public FilterGroupsTabViewModel Groups
        {
            get
            {
                return this.groups;
            }
            set
            {
                this.groups = value;
                this.RaisePropertyChanged("Groups");
            }
        }

        private bool isActionDetailsCollapsed;

        public bool IsActionDetailsCollapsed
        {
            get
            {
                return this.isActionDetailsCollapsed;
            }
            set
            {
                this.isActionDetailsCollapsed = value;
                this.RaisePropertyChanged("IsActionDetailsCollapsed");
            }
        }

        /// <summary>
        /// Each tab except preflop gets its own UndoRedoManager, so undo and redo act only on the
        /// tab that is selected.
        /// </summary>
        public override void SetModel(Filter model)
        {
            Name = model.Name;
            // All five tabs receive the same Filter instance, so each one reads its own part of
            // one shared model.
            this.ActionTab = new FilterActionTabViewModel(model, new UndoRedoManager(), true, this);
            this.HandStrengthTab = new HandStrengthTabViewModel(model, new UndoRedoManager(), true, this);
            this.PreflopTab = new PreflopTabViewModel(model, true, null);
            this.BetSizing = new BetSizingTabViewModel(model, new UndoRedoManager(), null);
            this.Groups = new FilterGroupsTabViewModel(model, new UndoRedoManager(), null);
            // Selected handlers are attached before ActionTab.IsSelected is set, because setting
            // it raises the event and each tab invokes its delegate without a null check.
            ActionTab.Selected += (sender) => this.SelectedTab = sender;
            HandStrengthTab.Selected += (sender) => this.SelectedTab = sender;
            PreflopTab.Selected += (sender) => this.SelectedTab = sender;
            BetSizing.Selected += (sender) => this.SelectedTab = sender;
            Groups.Selected += (sender) => this.SelectedTab = sender;
            ActionTab.IsSelected = true;
            // Copied from the model here and written back in GetModel, so the flag round-trips
            // through the editor.
            BuildSecondDiagram = model.BuildSecondDiagram;

            // Editing is blocked only for locked filters that are either hidden in the editor or
            // come from a pack not purchased.
            IsEditingBlocked = model.IsLocked && (model.IsHiddenInEditor || !LicenseProvider.IsPackPurchased(model.PackId));
        }

        /// <summary>
        /// Writes into the Filter it is given and returns that same instance rather than a new one.
        /// </summary>
        public override Filter GetModel(Filter model)
        {
            // The name is trimmed on the way out, while the in-memory Name keeps any surrounding
            // spaces.
            model.Name = Name?.Trim();
            // Each tab writes its own section into the shared model, after the name and before
            // BuildSecondDiagram.
            this.ActionTab.GetModel(model);
            this.HandStrengthTab.GetModel(model);
            this.PreflopTab.GetModel(model);
            this.BetSizing.GetModel(model);
            this.Groups.GetModel(model);
            model.BuildSecondDiagram = BuildSecondDiagram;
            return model;
        }

        private object selectedTab;

        /// <summary>
        /// Holds whichever tab last raised Selected, typed as object because the five tabs share no
        /// common type in this class.
        /// </summary>
        public object SelectedTab
        {
            get
            {
                return selectedTab;
            }
            set
            {
                selectedTab = value;
                this.RaisePropertyChanged("SelectedTab");
            }
        }

        private bool buildSecondDiagram;

        public bool BuildSecondDiagram
        {
            get
            {
                return this.buildSecondDiagram;
            }
            set
            {
                this.buildSecondDiagram = value;
                this.RaisePropertyChanged("BuildSecondDiagram");
            }
        }

        private bool isSelected;

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        private bool isEditingBlocked;
        
        public bool IsEditingBlocked
        {
            get
            {
                return this.isEditingBlocked;
            }
            set
            {
                this.isEditingBlocked = value;
                this.RaisePropertyChanged("IsEditingBlocked");
            }
        }

        /// <summary>
        /// Tabs that do not implement IUndoRedoScope, and tabs with nothing to undo, make this a
        /// no-op.
        /// </summary>
        public void UndoExecute()
        {
            // A null SelectedTab also fails this type test, so undo before any tab is selected
            // does nothing.
            if (!(SelectedTab is IUndoRedoScope))
                return;

            // HasUndoOperations is checked first, so Undo is called only when the selected tab's
            // history has something to undo.
            if (!SelectedTab.Cast<IUndoRedoScope>().UndoRedoManager.HasUndoOperations)
                return;

            SelectedTab.Cast<IUndoRedoScope>().UndoRedoManager.Undo();
        }

        public void RedoExecute()
        {
            // Same routing as UndoExecute: only a selected tab that implements IUndoRedoScope gets
            // the redo, and only through its own manager.
            if (!(SelectedTab is IUndoRedoScope))
                return;

            if (!SelectedTab.Cast<IUndoRedoScope>().UndoRedoManager.HasRedoOperations)
                return;

            SelectedTab.Cast<IUndoRedoScope>().UndoRedoManager.Redo();
        }

        private ICommand saveCommand;
        private ICommand cloneCommand;


        /// <summary>
        /// Wraps SaveExecute in a RelayCommand and assigns it to SaveCommand.
        /// </summary>
        private void ConfigureCommands()
        {
            SaveCommand = new global::Common.RelayCommand(SaveExecute);
        }


        /// <summary>
        /// Its setter raises no PropertyChanged, so a binding only sees a command assigned before
        /// it reads this property.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand;
            }
            set
            {
                this.saveCommand = value;
            }
        }

        public ICommand CloneCommand
        {
            get
            {
                return this.cloneCommand;
            }
            set
            {
                this.cloneCommand = value;
            }
        }

        public ICommand RenameCommand
        {
            get
            {
                // Every read of RenameCommand creates a new command instance.
                return new global::Common.RelayCommand(() =>
                {
                    // Only switches the name into edit mode; the new name takes effect later
                    // through the Name setter.
                    this.IsNameInEditMode = true;
                });
            }
        }

        public void SaveExecute()
        {
            // Builds a Filter through the parameterless GetModel overload and saves it with
            // SaveEntity.
            this.GetModel().SaveEntity();
        }

    }
}
