using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public partial class ConfigPlayerAliasesViewModel
    {
        /// <summary>
        /// Lists the aliases of the program's alias repository; adding or removing one marks the
        /// list changed, so Save creates and deletes aliases in the repository.
        /// </summary>
        public ConfigPlayerAliasesViewModel() : this(Workflow.Get<Repository<PlayerAlias>>())
        {
        }

        public ConfigPlayerAliasesViewModel(Repository<PlayerAlias> repository)
        {
            Repository = repository;
            Aliases = new ObservableCollection<PlayerAliasViewModel>(repository.ListObjects.Select(x => new PlayerAliasViewModel(x)));
            Aliases.CollectionChanged += OnAliasesChanged;
        }
    }
}
