using ZenreVex.Model;

namespace ZenreVex.Common
{
    public partial class PlayerAliasViewModel
    {
        /// <summary>
        /// Edits the alias: a rename or a change of its players marks it dirty, and the title
        /// follows the name and the player count.
        /// </summary>
        public PlayerAliasViewModel(PlayerAlias model) : base(model)
        {
            PropertyChanged += OnModelChanged;
            Players.CollectionChanged += OnPlayersCollectionChanged;
            Title = ToString();
        }
    }
}
