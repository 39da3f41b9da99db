/*
 * Lets a user edit a list of player aliases and then write the changes to a repository. Each alias
 * is wrapped in a PlayerAliasViewModel, and the commands add new aliases or remove existing ones.
 * Save works in one of two ways. If the collection itself has not changed, it only writes dirty
 * aliases. Otherwise it also adds new aliases, publishes an event for each one, and deletes stored
 * aliases that have no matching entry with players.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using static Common.Workflow;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    public partial class ConfigPlayerAliasesViewModel : ObservableObject
    {
        private Repository<PlayerAlias> Repository;
        /// <summary>
        /// Only OnAliasesChanged sets this to true. While it stays false, Save skips adding and
        /// deleting aliases.
        /// </summary>
        public bool IsAliasesColectionChanged;

        private ObservableCollection<PlayerAliasViewModel> aliases;
        public ObservableCollection<PlayerAliasViewModel> Aliases
        {
            get { return aliases; }
            set
            {
                aliases = value;
                RaisePropertyChanged("Aliases");
            }
        }

        private PlayerAliasViewModel selectedAlias;
        public PlayerAliasViewModel SelectedAlias
        {
            get { return selectedAlias; }
            set
            {
                selectedAlias = value;
                RaisePropertyChanged("SelectedAlias");
            }
        }

        public ICommand AddAliasCommand => new RelayCommand(() =>
        {
            // The placeholder name and edit mode let the user rename the alias at once. IsDirty
            // makes sure Save writes it.
            var a = new PlayerAlias { Name = "new name", Id = IdHelper.GenerateUniqueId() };
            Aliases.Add(new PlayerAliasViewModel(a) { IsNameInEditMode = true, IsDirty = true });
        });

        public RelayCommand<PlayerAliasViewModel> RemoveAliasCommand => new RelayCommand<PlayerAliasViewModel>(a =>
        {
            Aliases.RemoveIfExists(a);
        });


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Save()
        {
            // The collection has not changed, so every alias is already in the repository and only
            // edits need saving.
            if (!IsAliasesColectionChanged)
            {
                Aliases.Where(x => x.IsDirty)
                    .ForEach(a =>
                    {
                        Repository.SaveObject(a.GetModel());
                    });
                return;
            }


            foreach (var alias in Aliases)
            {
                // An alias the repository already holds is written again only when it was edited.
                if (Repository.Contains(alias.Model.Id))
                {
                    if (alias.IsDirty)
                        Repository.SaveObject(alias.GetModel());
                    continue;
                }
                // An alias the repository does not hold is new. It is added, saved and announced
                // to subscribers.
                var newAlias = alias.GetModel();
                Repository.AddObject(newAlias);
                Repository.SaveObject(newAlias);
                EventAggregator.GetEvent<MultiEntityCreated<PlayerAlias>>().Publish(newAlias);
            }

            // A stored alias survives only if some entry has its id and at least one player. For
            // example, a stored alias with id 7 is deleted when no entry has id 7, or when entry 7
            // has no players. ToList takes a snapshot of the matches before any of them are
            // removed.
            Repository.ListObjects.Where(a => Aliases.All(y => y.Model.Id != a.Id || y.Players.Count <= 0))
                .ToList()
                .ForEach(a =>
                {
                    Repository.RemoveAndDeleteObject(a);
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAliasesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsAliasesColectionChanged = true;
        }
    }
}
