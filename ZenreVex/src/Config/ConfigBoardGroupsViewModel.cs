/*
 * Edits which filter groups apply on the flop, turn and river, for the board-groups configuration.
 * SetModel resolves each street's stored entries into FilterGroup entities and wraps each list in
 * its own SelectedFilterGroupsViewModel. GetModel flattens each street back to a list of group
 * Ids. So the model keeps references by Id, while the view model works with full
 * FilterGroupViewModel items.
 */
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Sujan;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using System.Runtime.CompilerServices;


namespace ZenreVex.Config
{
	public class ConfigBoardGroupsViewModel : ConfigViewModelBase<ConfigBoardGroups>
	{
		#region Variables

		private AvailableFilterGroupsViewModel availableGroups;
		private SelectedFilterGroupsViewModel flopGroups;
		private SelectedFilterGroupsViewModel turnGroups;
		private SelectedFilterGroupsViewModel riverGroups;

		#endregion

		#region Methods

		/// <summary>
		/// Entries are resolved with GetEntities&lt;FilterGroup&gt;() and passed through NotNull
		/// before being listed. Each street gets its own new UndoRedoManager, so undo and redo in
		/// one street never touch the other two. The lambda builds the item view model for each
		/// group.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(ConfigBoardGroups model)
		{
			FlopGroups = new SelectedFilterGroupsViewModel(model.FlopGroups.GetEntities<FilterGroup>().NotNull().ToList(), new UndoRedoManager(), (FilterGroup x) => new FilterGroupViewModel(x));
			TurnGroups = new SelectedFilterGroupsViewModel(model.TurnGroups.GetEntities<FilterGroup>().NotNull().ToList(), new UndoRedoManager(), (FilterGroup x) => new FilterGroupViewModel(x));
			RiverGroups = new SelectedFilterGroupsViewModel(model.RiverGroups.GetEntities<FilterGroup>().NotNull().ToList(), new UndoRedoManager(), (FilterGroup x) => new FilterGroupViewModel(x));
		}

		/// <summary>
		/// Replaces each street's list on the model with the Ids of the groups currently selected,
		/// in selection order. Example: flop selections with Ids 4 and 9 give FlopGroups = [4, 9].
		/// SetModel must have run first, or the three properties are null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ConfigBoardGroups GetModel(ConfigBoardGroups model)
		{
			model.FlopGroups = FlopGroups.GetModel().Select((FilterGroup x) => x.Id).ToList();
			model.TurnGroups = TurnGroups.GetModel().Select((FilterGroup x) => x.Id).ToList();
			model.RiverGroups = RiverGroups.GetModel().Select((FilterGroup x) => x.Id).ToList();
			return model;
		}

		#endregion

		#region Properties

		public AvailableFilterGroupsViewModel AvailableGroups
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => availableGroups;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				availableGroups = value;
				RaisePropertyChanged("AvailableGroups");
			}
		}

		public SelectedFilterGroupsViewModel FlopGroups
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => flopGroups;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				flopGroups = value;
				RaisePropertyChanged("FlopGroups");
			}
		}

		public SelectedFilterGroupsViewModel TurnGroups
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => turnGroups;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				turnGroups = value;
				RaisePropertyChanged("TurnGroups");
			}
		}

		public SelectedFilterGroupsViewModel RiverGroups
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => riverGroups;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				riverGroups = value;
				RaisePropertyChanged("RiverGroups");
			}
		}

		#endregion
	}
}
