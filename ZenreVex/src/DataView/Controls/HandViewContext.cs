/*
 * Bundles the providers, note groups, config and filter choice that a hand view needs.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView.Controls {
	public class HandViewContext {

		private Filter _filter;
		/// <summary>
		/// The first read caches CustomFilter, or else the filter found by FilterId, so later
		/// changes to either field are then ignored.
		/// </summary>
		public Filter Filter => _filter ?? (_filter = CustomFilter ?? MultyEntityExtensions.GetFilter(FilterId));

		public IReplayerHandListProvider ReplayerHandListProvider;
		public List<NoteGroup> NoteGroups;
		public int FilterId;
		public Filter CustomFilter;
		public ConfigHandView Config;
		public IFocusedPlayerProvider IFocusedPlayerProvider;
	}
}
