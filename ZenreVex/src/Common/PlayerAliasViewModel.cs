/*
 * Wraps a PlayerAlias for editing and keeps an observable copy of its players. It also keeps a
 * player count and a display title such as "Name (3)". SetModel copies the model's players into
 * the observable collection, and GetModel writes them back. Changes to the name or the count
 * rebuild the title, and edits set IsDirty so the owning list's Save writes the alias.
 */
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
    public partial class PlayerAliasViewModel : MultiEntityViewModel<PlayerAlias>
    {
        private ObservableCollection<NicknameRoom> players;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(PlayerAlias model)
        {
            base.SetModel(model);
            // IsSettingModel is set while the players are loaded, so that filling the fields is
            // marked as model setup.
            IsSettingModel = true;
            Players = model.Players.ToObservableCollection();
            PlayersCount = Players.Count;
            // Subscribing after the first count keeps PlayersCount in step with later adds and
            // removals.
            Players.CollectionChanged += OnPlayersChanged;
            IsSettingModel = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override PlayerAlias GetModel(PlayerAlias model)
        {
            base.GetModel(model);
            // Replaces the model's players with a new list built from the current collection.
            model.Players = Players.ToList();
            return model;
        }

        public ObservableCollection<NicknameRoom> Players
        {
            get { return players; }
            set
            {
                players = value;
                RaisePropertyChanged("Players");
            }
        }

        private int playersCount;
        public int PlayersCount
        {
            get { return playersCount; }
            set
            {
                playersCount = value;
                RaisePropertyChanged("PlayersCount");
            }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }


        private bool isNameInEditMode;
        public bool IsNameInEditMode
        {
            get { return isNameInEditMode; }
            set
            {
                isNameInEditMode = value;
                RaisePropertyChanged("IsNameInEditMode");
            }
        }

        public ICommand AddPlayerCommand
        {

            get
            {
                return new RelayCommand(() =>
                {
                    NicknameRoom? player;
                    // The loop always exits on its first pass. A null dialog result means nothing
                    // was picked, so no player is added.
                    while (true)
                    {
                        player = ZenreVex.Common.SearchDialog.SearchPlayerService.ShowSearchPlayerDialog();
                        if (!player.HasValue)
                            break;
                        Players.Add(player.Value);
                        break;
                    }
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, PlayersCount);
        }


        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnModelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The title depends on the name and the count, so a change to either rebuilds it
            // through ToString.
            if (e.PropertyName == "Name" || e.PropertyName == "PlayersCount")
                Title = ToString();
            // Only a rename marks the alias dirty here. A change to the count alone does not.
            if (e.PropertyName == "Name")
                IsDirty = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPlayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsDirty = true;
        }

        private void OnPlayersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PlayersCount = Players.Count;
        }
    }
}
