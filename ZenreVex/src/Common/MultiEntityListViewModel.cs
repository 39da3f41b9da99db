using System;
using System.Linq;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common
{
    /// <summary>
    /// All saved entities of a kind, by name, as view models; an entity saved elsewhere (a new one
    /// included) shows up or is updated at once.
    /// </summary>
    public class MultiEntityListViewModel<TModel, TViewModel> : ListViewModel<TModel, TViewModel>
        where TModel : MultiEntity
        where TViewModel : ViewModelBase<TModel>
    {
        public MultiEntityListViewModel(UndoRedoManager undoRedoManager, Func<TModel, TViewModel> createViewModel)
            : base((Workflow.Get<Repository<TModel>>()?.ListObjects ?? new System.Collections.Generic.List<TModel>()).OrderBy(x => x.Name).ToList(), undoRedoManager, createViewModel)
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<TModel>>().Subscribe(OnMultiEntitySaved);
        }

        private void OnMultiEntitySaved(TModel entity)
        {
            TViewModel existing = Items.FirstOrDefault(x => x.Model.Id == entity.Id);
            if (existing != null)
                existing.SetModel(entity);
            else
                Items.Add(CreateViewModelInstance(entity));
        }
    }
}
