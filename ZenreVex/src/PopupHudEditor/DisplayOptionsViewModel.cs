/*
 * Backs an editor for a DisplayOptions model. SetModel copies model values into bindable range,
 * position, filter and room view models and bool flags. GetModel writes the edited values back
 * onto a model instance it is given and returns it. GetModel relies on the child view models that
 * SetModel creates, and SetModel subscribes their PropertyChanged and collection events only after
 * filling them, so all later edits funnel into the Changed event. Several stack-size filters are
 * edited as one range plus a pair of M/BB unit flags and are split back into two model fields on
 * save. Derived states, such as the "doesn't matter" position flags and the all-streets flag, are
 * recomputed by property setters and are not written by GetModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.RoomsDialog;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    public partial class DisplayOptionsViewModel : ViewModelBase<DisplayOptions>
	{
		#region Private fields

		private RangeViewModel _playersInHandRange;

		private RangeViewModel _bigBlindRange;

		private RangeViewModel _anteRange;

		private RangeViewModel _stacksizeRange;

		/// <summary>
		/// _isStacksizeInM and _isStacksizeInBB form the unit pair for _stacksizeRange; SetModel
		/// sets one of them to true and GetModel reads only the BB flag to choose the target field.
		/// </summary>
		private bool _isStacksizeInM;

		private bool _isStacksizeInBB;

		private RangeViewModel _effStacksizeRange;

		/// <summary>
		/// Unit pair for _effStacksizeRange; as with the other pairs, GetModel reads only the BB
		/// flag.
		/// </summary>
		private bool _isInitialEffStacksizeInM;

		private bool _isInitialEffStacksizeInBB;

		private RangeViewModel _herosStacksizeRange;

		private bool _isHerosStacksizeInBB;

		private bool _isHerosStacksizeInM;

		private RangeViewModel _effStackVsHeroRange;

		private RangeViewModel _effStackAmongNextPlayersRange;

		private bool _isEffStackAmongNextPlayersInBB;

		private bool _isEffStackAmongNextPlayersInM;

		private bool _isEffStackVsHeroInBB;

		private bool _isEffStackVsHeroInM;

		private RangeViewModel _handsRange;

		private bool _considerStacksizeInTheEndOfLastHand;

		private PositionsDialogViewModel _playersPositions;

		private PositionsDialogViewModel _herosPositions;

		private ListViewModel<Filter, MultiEntityViewModel<Filter>> _includingFilters;

		private ListViewModel<Filter, MultiEntityViewModel<Filter>> _excludingFilters;

		private bool _isInPositionToHeroOnPostflop;

		private bool _isOutOfPositionToHeroOnPostflop;

		/// <summary>
		/// Starts true, so with neither postflop position flag set, position reads as not
		/// mattering; UpdateIsPositionDoesntMatterState keeps it in step afterwards.
		/// </summary>
		private bool _isPositionPostlopDoesntMatter = true;

		private bool _isIncludingFiltersOr;

		private bool _isExcludingFiltersOr;

		private bool _isActsOnPreflopBeforeHero;

		private bool _isActsOnPreflopAfterHero;

		/// <summary>
		/// Starts true for the same reason as the postflop flag;
		/// UpdateIsActsOnPreflopDoesntMatterState maintains it.
		/// </summary>
		private bool _isActsOnPreflopDoesntMatter = true;

		private bool _isReg;

		private bool _isFish;

		private bool _isZoom;

		private bool _isNotPacific;

		private RangeViewModel _chipsumRange;

		private bool _showOnPreflop;

		private bool _showOnFlop;

		private bool _showOnTurn;

		private bool _showOnRiver;

		private RangeViewModel _playersLeftInHandRange;

		private bool _hideIfPlayerFolded;

		private RangeViewModel _effStackOnFirstActionRange;

		/// <summary>
		/// Loaded from and saved to the model's single BB flag; SetModel sets the M flag to its
		/// negation.
		/// </summary>
		private bool _isEffStackOnFirstActionInBB;

		private bool _isEffStackOnFirstActionInM;

		private RangeViewModel _effStackOnFirstActionAmongVpipedRange;

		private bool _isEffStackOnFirstActionAmongVpipedInBB;

		private bool _isEffStackOnFirstActionAmongVpipedInM;

		private bool _isPlayerDidOpenRaise;

		private bool _isPlayerDid3bet;

		private bool _isPlayerDidCall3bet;

		private bool _isPlayerDidCallOpenRaise;

		private bool _isHuOnFlop;

		/// <summary>
		/// Derived from the four ShowOn flags by UpdateIsAllStreetsSelectedState; GetModel does not
		/// write it.
		/// </summary>
		private bool _isAllStreetsSelected;

		private bool _isIgnored;

		private RangeViewModel _opportunitiesRange;

		private SelectableMultiEntityViewModel<Filter> _opportunitiesFilterDialog;

		private RoomsDialogViewModel _roomsDialog;

        #endregion

        /// <summary>
        /// Raised once SetModel has filled every property except IsIgnored, the opportunities
        /// range, the opportunities filter dialog and the rooms dialog, which are assigned after it
        /// fires. The empty default handler lets it be invoked without a null check.
        /// </summary>
        public event Action ModelUpdated = () => { };

        /// <summary>
        /// Raised by OnChanged and OnListCollectionChanged, that is, when a subscribed child view
        /// model reports a property change or a filter list's Items change.
        /// </summary>
        public event Action Changed = () => { };

        public static List<Rooms> _allRoomsList;

        /// <summary>
        /// Built from RoomsHelper.AllRooms on first read and reused afterwards; SetModel hands it
        /// to the rooms dialog when the model has neither an including nor an excluding room list.
        /// </summary>
        public static List<Rooms> AllRoomsList => _allRoomsList ?? (_allRoomsList = RoomsHelper.AllRooms.ToList());

		public override void SetModel(DisplayOptions model)
		{
			// IsSettingModel stays true until every loaded property up to the order flags is
			// assigned and is cleared just before ModelUpdated fires.
			IsSettingModel = true;
			// IsRightInfinityPossible is set to false here and for PlayersLeftInHandRange, the
			// only two ranges built with that setting; both take their second argument from
			// DisplayOptions.Default rather than a zero-to-infinity range.
			PlayersInHandRange = new RangeViewModel(model.InitialPlayersRange, DisplayOptions.Default.InitialPlayersRange)
			{
				IsRightInfinityPossible = false
			};
			BigBlindRange = new RangeViewModel(model.BBRange, Range.ZeroToInfInstance);
			AnteRange = new RangeViewModel(model.Ante, Range.ZeroToInfInstance);
			// GetModel leaves the unused unit field of each stack filter at ZeroToInf. So here, if
			// the M field is unrestricted, the BB field is loaded and the BB flag set; otherwise
			// the M field wins. For example, M = ZeroToInf and BB = 10..30 loads 10..30 as BB. If
			// both fields are ZeroToInf, the editor defaults to BB.
			if (model.EffInitialStackVsHeroInM.Equals(Range.ZeroToInf))
			{
				EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInBB, Range.ZeroToInfInstance);
				IsEffStackVsHeroInBB = true;
			}
			else
			{
				EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInM, Range.ZeroToInfInstance);
				IsEffStackVsHeroInM = true;
			}
			// Same M-over-BB unit choice for the hero's stack.
			if (model.HerosInitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsHerosStacksizeInBB = true;
			}
			else
			{
				HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsHerosStacksizeInM = true;
			}
			// Same unit choice for the player's stack size.
			if (model.InitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				StacksizeRange = new RangeViewModel(model.InitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsStacksizeInBB = true;
			}
			else
			{
				StacksizeRange = new RangeViewModel(model.InitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsStacksizeInM = true;
			}
			// Same unit choice for the effective stack size.
			if (model.EffInitialStacksizeInMRange.Equals(Range.ZeroToInf))
			{
				EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInBBRange, Range.ZeroToInfInstance);
				IsInitialEffStacksizeInBB = true;
			}
			else
			{
				EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInMRange, Range.ZeroToInfInstance);
				IsInitialEffStacksizeInM = true;
			}
			// Same unit choice for the effective stack among the next players.
			if (model.EffInitialStackAmongNextPlayersInM.Equals(Range.ZeroToInf))
			{
				EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInBB, Range.ZeroToInfInstance);
				IsEffStackAmongNextPlayersInBB = true;
			}
			else
			{
				EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInM, Range.ZeroToInfInstance);
				IsEffStackAmongNextPlayersInM = true;
			}
			// Unlike the ranges above, this filter is stored as one range with an explicit BB
			// flag, so the M flag is simply its negation.
			EffStackOnFirstActionRange = new RangeViewModel(model.EffStackOnFirstActionRange, Range.ZeroToInf);
			IsEffStackOnFirstActionInBB = model.IsEffStackOnFirstActionInBB;
			IsEffStackOnFirstActionInM = !IsEffStackOnFirstActionInBB;
			EffStackOnFirstActionAmongVpipedRange = new RangeViewModel(model.EffStackOnFirstActionAmongVpipedRange, Range.ZeroToInf);
			IsEffStackOnFirstActionAmongVpipedInBB = model.IsEffStackOnFirstActionAmongVpipedInBB;
			IsEffStackOnFirstActionAmongVpipedInM = !model.IsEffStackOnFirstActionAmongVpipedInBB;
			ChipsumRange = new RangeViewModel(model.Chipsum, Range.ZeroToInfInstance);
			PlayersLeftInHandRange = new RangeViewModel(model.PlayersLeftRange, DisplayOptions.Default.PlayersLeftRange)
			{
				IsRightInfinityPossible = false
			};
			// Players-left is clamped to 2..10 after loading: a stored 1..12 becomes 2..10, while
			// 3..6 is kept as is. The clamp runs before PropertyChanged is hooked up below, so it
			// does not raise Changed.
			if (PlayersLeftInHandRange.Left < 2.0)
			{
				PlayersLeftInHandRange.Left = 2.0;
			}
			if (PlayersLeftInHandRange.Right > 10.0)
			{
				PlayersLeftInHandRange.Right = 10.0;
			}
			HerosPositions = new PositionsDialogViewModel(model.HerosPosition);
			HideIfPlayerFolded = model.HideWhenPlayerFolded;
			PlayersPositions = new PositionsDialogViewModel(model.Position);
			// Each filter list is built from the Filter entities that GetEntities returns for the
			// model's stored lists.
			IncludingFilters = new FiltersListViewModel(model.FiltersToHit.GetEntities<Filter>().ToList());
			ExcludingFilters = new FiltersListViewModel(model.ExcludingFilters.GetEntities<Filter>().ToList());
			HandsRange = new RangeViewModel(model.HandsRange, Range.ZeroToInfInstance);
			// These assignments run the setters, which recompute the postflop and preflop "doesn't
			// matter" flags from the loaded values; those flags are not read from the model.
			IsInPositionToHeroOnPostflop = model.IsInPositionToHero;
			IsOutOfPositionToHeroOnPostflop = model.IsOutOfPositionToHero;
			// Acting after the hero preflop maps to the model's in-position flag and acting before
			// maps to out-of-position; GetModel applies the same mapping in reverse.
			IsActsOnPreflopAfterHero = model.IsInPositionToHeroPreflop;
			IsActsOnPreflopBeforeHero = model.IsOutOfPositionToHeroPreflop;
			IsExcludingFiltersOr = model.IsExcludingFiltersOR;
			IsIncludingFiltersOr = model.IsIncludingFiltersOR;
			IsReg = model.IsReg;
			IsFish = model.IsFish;
			// Each street setter recomputes IsAllStreetsSelected as the flag is loaded.
			ShowOnPreflop = model.ShowOnPreflop;
			ShowOnFlop = model.ShowOnFlop;
			ShowOnTurn = model.ShowOnTurn;
			ShowOnRiver = model.ShowOnRiver;
			IsHuOnFlop = model.IsHuOnFlop;
			IsNotPacific = model.IsNotPacific;
			IsZoom = model.IsZoom;
			IsPlayerDid3bet = model.IsPlayerDid3bet;
			IsPlayerDidCall3bet = model.IsPlayerDidCall3bet;
			IsPlayerDidCallOpenRaise = model.IsPlayerDidCallOpenRaise;
			IsPlayerDidOpenRaise = model.IsPlayerDidOpenRaise;
			IsSettingModel = false;
			// ModelUpdated fires before any Changed handler is attached, so the loading itself
			// produces no Changed notification.
			ModelUpdated();
			// Subscriptions attach to the instances just created, so they must follow the
			// assignments above; assigning a new instance to one of these properties later leaves
			// that instance without a handler.
			PlayersInHandRange.PropertyChanged += OnChanged;
			BigBlindRange.PropertyChanged += OnChanged;
			AnteRange.PropertyChanged += OnChanged;
			ChipsumRange.PropertyChanged += OnChanged;
			PlayersPositions.PropertyChanged += OnChanged;
			HerosPositions.PropertyChanged += OnChanged;
			HandsRange.PropertyChanged += OnChanged;
			PlayersLeftInHandRange.PropertyChanged += OnChanged;
			StacksizeRange.PropertyChanged += OnChanged;
			HerosStacksizeRange.PropertyChanged += OnChanged;
			EffStackVsHeroRange.PropertyChanged += OnChanged;
			EffStacksizeRange.PropertyChanged += OnChanged;
			EffStackOnFirstActionAmongVpipedRange.PropertyChanged += OnChanged;
			EffStackOnFirstActionRange.PropertyChanged += OnChanged;
			EffStackAmongNextPlayersRange.PropertyChanged += OnChanged;
			// Filter list changes are observed on their Items collection rather than through
			// PropertyChanged.
			IncludingFilters.Items.CollectionChanged += OnListCollectionChanged;
			ExcludingFilters.Items.CollectionChanged += OnListCollectionChanged;
			IsIgnored = model.IsIgnored;
			OpportunitiesRange = new RangeViewModel(model.Opportunities, Range.ZeroToInf);
			OpportunitiesRange.PropertyChanged += OnChanged;
			// The stored filter id is used only when it is non-zero, was marked as set manually
			// and passes IsValidEntityId; otherwise null is passed to the dialog. GetEntityOrThrow
			// is reached only after that validity check succeeds.
			var opportunityFilter = model.OpportuniesFilterId == 0 || !model.IsOpportunityFilterIdSetManually || !model.OpportuniesFilterId.IsValidEntityId<Filter>() ? null : model.OpportuniesFilterId.GetEntityOrThrow<Filter>();
			OpportunitiesFilterDialog = new SelectableMultiEntityViewModel<Filter>(opportunityFilter, true, null);
			OpportunitiesFilterDialog.PropertyChanged += OnChanged;
			// A non-empty exclusion list is turned back into a positive selection: the including
			// list, or every room if that list is null, minus the excluded rooms. With rooms A, B,
			// C, D and ExcludingRooms = {B}, the dialog receives A, C, D.
			if (model.ExcludingRooms != null && model.ExcludingRooms.Count > 0)
			{
				IEnumerable<Rooms> includingRooms = model.IncludingRooms;
				RoomsDialog = new RoomsDialogViewModel((includingRooms ?? RoomsHelper.AllRooms).Except(model.ExcludingRooms).ToList(), true, null);
			}
			else
			{
				// Without exclusions, the including list is shown as is, and a null list means
				// every room is selected.
				RoomsDialog = new RoomsDialogViewModel(model.IncludingRooms ?? AllRoomsList, true, null);
			}
		}

		/// <summary>
		/// Writes the editor state onto the given model and returns that same instance. Fields this
		/// method does not touch keep their earlier values; for example, the room lists stay as
		/// they were when the rooms dialog selection was not changed.
		/// </summary>
		public override DisplayOptions GetModel(DisplayOptions model)
		{
			// Filters are saved as lists of their ids, in list order.
			model.ExcludingFilters = ExcludingFilters.GetModel().Select(x => x.Id).ToList();
			model.FiltersToHit = IncludingFilters.GetModel().Select(x => x.Id).ToList();
			model.IsExcludingFiltersOR = IsExcludingFiltersOr;
			model.IsIncludingFiltersOR = IsIncludingFiltersOr;
			model.HandsRange = HandsRange.GetModel();
			model.IsInPositionToHero = IsInPositionToHeroOnPostflop;
			model.IsOutOfPositionToHero = IsOutOfPositionToHeroOnPostflop;
			model.IsInPositionToHeroPreflop = IsActsOnPreflopAfterHero;
			model.IsOutOfPositionToHeroPreflop = IsActsOnPreflopBeforeHero;
			model.IsFish = IsFish;
			model.IsReg = IsReg;
			model.IsHuOnFlop = IsHuOnFlop;
			model.IsNotPacific = IsNotPacific;
			model.IsZoom = IsZoom;
			model.EffStackOnFirstActionRange = EffStackOnFirstActionRange.GetModel();
			model.IsEffStackOnFirstActionInBB = IsEffStackOnFirstActionInBB;
			model.EffStackOnFirstActionAmongVpipedRange = EffStackOnFirstActionAmongVpipedRange.GetModel();
			model.IsEffStackOnFirstActionAmongVpipedInBB = IsEffStackOnFirstActionAmongVpipedInBB;
			model.Opportunities = OpportunitiesRange.GetModel();
			// A zero id from the dialog clears the manual flag, which SetModel reads on reload to
			// decide whether to restore the filter.
			model.OpportuniesFilterId = OpportunitiesFilterDialog.GetId();
			model.IsOpportunityFilterIdSetManually = model.OpportuniesFilterId != 0;
			// Room lists are rewritten only when RoomsDialog reports that its selection changed.
			if (RoomsDialog.WasSelectionChanged)
			{
				List<Rooms> rooms = RoomsDialog.GetModel();
				// Both a full selection and an empty one clear both lists, and SetModel reads that
				// back as every room selected.
				if (rooms.Count == RoomsHelper.RoomsCount)
				{
					model.IncludingRooms = null;
					model.ExcludingRooms = null;
				}
				else if (rooms.Count == 0)
				{
					model.ExcludingRooms = null;
					model.IncludingRooms = null;
				}
				else if (rooms.Count < RoomsHelper.RoomsCount / 2)
				{
					// Reached when fewer than half of RoomsCount are selected, using integer
					// division, so the shorter list is stored. With RoomsCount = 10, selecting 3
					// rooms saves them as IncludingRooms. With 9 rooms the split point is 4, so
					// selecting 4 falls to the exclusion branch.
					model.ExcludingRooms = null;
					model.IncludingRooms = rooms.ToList();
				}
				else
				{
					// Half or more are selected, so the unselected rooms are stored instead:
					// selecting 7 of 10 saves the other 3 as ExcludingRooms.
					model.IncludingRooms = null;
					model.ExcludingRooms = RoomsHelper.AllRooms.Except(rooms).ToList();
				}
			}
			model.InitialPlayersRange = PlayersInHandRange.GetModel();
			model.BBRange = BigBlindRange.GetModel();
			model.Ante = AnteRange.GetModel();
			model.Chipsum = ChipsumRange.GetModel();
			model.HideWhenPlayerFolded = HideIfPlayerFolded;
			model.Position = PlayersPositions.GetModel();
			model.HerosPosition = HerosPositions.GetModel();
			model.PlayersLeftRange = PlayersLeftInHandRange.GetModel();
			model.ShowOnFlop = ShowOnFlop;
			model.ShowOnPreflop = ShowOnPreflop;
			model.ShowOnTurn = ShowOnTurn;
			model.ShowOnRiver = ShowOnRiver;
			model.IsIgnored = IsIgnored;
			// Both unit fields are reset to unrestricted first, and only a restricted range is
			// copied into the field matching the unit flag. An editor range of 5..20 with
			// IsStacksizeInBB true saves InitialStacksizeInBBRange = 5..20 and leaves
			// InitialStacksizeInMRange at ZeroToInf, which is the shape SetModel expects when
			// choosing the unit on reload.
			model.InitialStacksizeInBBRange = Range.ZeroToInf;
			model.InitialStacksizeInMRange = Range.ZeroToInf;
			if (!StacksizeRange.GetModel().Equals(Range.ZeroToInf))
			{
				// Only the BB flag is tested, so the M field is written whenever the BB flag is
				// false.
				if (IsStacksizeInBB)
				{
					model.InitialStacksizeInBBRange = StacksizeRange.GetModel();
				}
				else
				{
					model.InitialStacksizeInMRange = StacksizeRange.GetModel();
				}
			}
			// Same reset-then-write split for the hero's stack.
			model.HerosInitialStacksizeInBBRange = Range.ZeroToInf;
			model.HerosInitialStacksizeInMRange = Range.ZeroToInf;
			if (!HerosStacksizeRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsHerosStacksizeInBB)
				{
					model.HerosInitialStacksizeInBBRange = HerosStacksizeRange.GetModel();
				}
				else
				{
					model.HerosInitialStacksizeInMRange = HerosStacksizeRange.GetModel();
				}
			}
			// Same split for the effective stack against the hero.
			model.EffInitialStackVsHeroInBB = Range.ZeroToInf;
			model.EffInitialStackVsHeroInM = Range.ZeroToInf;
			if (!EffStackVsHeroRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsEffStackVsHeroInBB)
				{
					model.EffInitialStackVsHeroInBB = EffStackVsHeroRange.GetModel();
				}
				else
				{
					model.EffInitialStackVsHeroInM = EffStackVsHeroRange.GetModel();
				}
			}
			// Same split for the effective stack size.
			model.EffInitialStacksizeInBBRange = Range.ZeroToInf;
			model.EffInitialStacksizeInMRange = Range.ZeroToInf;
			if (!EffStacksizeRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsInitialEffStacksizeInBB)
				{
					model.EffInitialStacksizeInBBRange = EffStacksizeRange.GetModel();
				}
				else
				{
					model.EffInitialStacksizeInMRange = EffStacksizeRange.GetModel();
				}
			}
			// Same split for the effective stack among the next players.
			model.EffInitialStackAmongNextPlayersInBB = Range.ZeroToInf;
			model.EffInitialStackAmongNextPlayersInM = Range.ZeroToInf;
			if (!EffStackAmongNextPlayersRange.GetModel().Equals(Range.ZeroToInf))
			{
				if (IsEffStackAmongNextPlayersInBB)
				{
					model.EffInitialStackAmongNextPlayersInBB = EffStackAmongNextPlayersRange.GetModel();
				}
				else
				{
					model.EffInitialStackAmongNextPlayersInM = EffStackAmongNextPlayersRange.GetModel();
				}
			}
			model.IsPlayerDidOpenRaise = IsPlayerDidOpenRaise;
			model.IsPlayerDidCallOpenRaise = IsPlayerDidCallOpenRaise;
			model.IsPlayerDid3bet = IsPlayerDid3bet;
			model.IsPlayerDidCall3bet = IsPlayerDidCall3bet;
			return model;
		}

		public RangeViewModel PlayersInHandRange
		{
			get => _playersInHandRange;

			set
			{
				_playersInHandRange = value;
				RaisePropertyChanged("PlayersInHandRange");
			}
		}

		public RangeViewModel BigBlindRange
		{
			get => _bigBlindRange;

			set
			{
				_bigBlindRange = value;
				RaisePropertyChanged("BigBlindRange");
			}
		}

		public RangeViewModel AnteRange
		{
			get => _anteRange;

			set
			{
				_anteRange = value;
				RaisePropertyChanged("AnteRange");
			}
		}

		public RangeViewModel StacksizeRange
		{
			get => _stacksizeRange;

			set
			{
				_stacksizeRange = value;
				RaisePropertyChanged("StacksizeRange");
			}
		}

		public bool IsStacksizeInM
		{
			get => _isStacksizeInM;

			set
			{
				_isStacksizeInM = value;
				RaisePropertyChanged("IsStacksizeInM");
			}
		}

		public bool IsStacksizeInBB
		{
			get => _isStacksizeInBB;

			set
			{
				_isStacksizeInBB = value;
				RaisePropertyChanged("IsStacksizeInBB");
			}
		}

		public RangeViewModel EffStacksizeRange
		{
			get => _effStacksizeRange;

			set
			{
				_effStacksizeRange = value;
				RaisePropertyChanged("EffStacksizeRange");
			}
		}

		public bool IsInitialEffStacksizeInM
		{
			get => _isInitialEffStacksizeInM;

			set
			{
				_isInitialEffStacksizeInM = value;
				RaisePropertyChanged("IsInitialEffStacksizeInM");
			}
		}

		public bool IsInitialEffStacksizeInBB
		{
			get => _isInitialEffStacksizeInBB;

			set
			{
				_isInitialEffStacksizeInBB = value;
				RaisePropertyChanged("IsInitialEffStacksizeInBB");
			}
		}

		public RangeViewModel HerosStacksizeRange
		{
			get => _herosStacksizeRange;

			set
			{
				_herosStacksizeRange = value;
				RaisePropertyChanged("HerosStacksizeRange");
			}
		}

		public bool IsHerosStacksizeInBB
		{
			get => _isHerosStacksizeInBB;

			set
			{
				_isHerosStacksizeInBB = value;
				RaisePropertyChanged("IsHerosStacksizeInBB");
			}
		}

		public bool IsHerosStacksizeInM
		{
			get => _isHerosStacksizeInM;

			set
			{
				_isHerosStacksizeInM = value;
				RaisePropertyChanged("IsHerosStacksizeInM");
			}
		}

		public RangeViewModel EffStackVsHeroRange
		{
			get => _effStackVsHeroRange;

			set
			{
				_effStackVsHeroRange = value;
				RaisePropertyChanged("EffStackVsHeroRange");
			}
		}

		public RangeViewModel EffStackAmongNextPlayersRange
		{
			get => _effStackAmongNextPlayersRange;

			set
			{
				_effStackAmongNextPlayersRange = value;
				RaisePropertyChanged("EffStackAmongNextPlayersRange");
			}
		}

		public bool IsEffStackAmongNextPlayersInBB
		{
			get => _isEffStackAmongNextPlayersInBB;

			set
			{
				_isEffStackAmongNextPlayersInBB = value;
				RaisePropertyChanged("IsEffStackAmongNextPlayersInBB");
			}
		}

		public bool IsEffStackAmongNextPlayersInM
		{
			get => _isEffStackAmongNextPlayersInM;

			set
			{
				_isEffStackAmongNextPlayersInM = value;
				RaisePropertyChanged("IsEffStackAmongNextPlayersInM");
			}
		}

		public bool IsEffStackVsHeroInBB
		{
			get => _isEffStackVsHeroInBB;

			set
			{
				_isEffStackVsHeroInBB = value;
				RaisePropertyChanged("IsEffStackVsHeroInBB");
			}
		}

		public bool IsEffStackVsHeroInM
		{
			get => _isEffStackVsHeroInM;

			set
			{
				_isEffStackVsHeroInM = value;
				RaisePropertyChanged("IsEffStackVsHeroInM");
			}
		}

		public RangeViewModel HandsRange
		{
			get => _handsRange;

			set
			{
				_handsRange = value;
				RaisePropertyChanged("HandsRange");
			}
		}

		public bool ConsiderStacksizeInTheEndOfLastHand
		{
			get => _considerStacksizeInTheEndOfLastHand;

			set
			{
				_considerStacksizeInTheEndOfLastHand = value;
				RaisePropertyChanged("ConsiderStacksizeInTheEndOfLastHand");
			}
		}

		public PositionsDialogViewModel PlayersPositions
		{
			get => _playersPositions;

			set
			{
				_playersPositions = value;
				RaisePropertyChanged("PlayersPositions");
			}
		}

		public PositionsDialogViewModel HerosPositions
		{
			get => _herosPositions;

			set
			{
				_herosPositions = value;
				RaisePropertyChanged("HerosPositions");
			}
		}

		public ListViewModel<Filter, MultiEntityViewModel<Filter>> IncludingFilters
		{
			get => _includingFilters;

			set
			{
				_includingFilters = value;
				RaisePropertyChanged("IncludingFilters");
			}
		}

		public ListViewModel<Filter, MultiEntityViewModel<Filter>> ExcludingFilters
		{
			get => _excludingFilters;

			set
			{
				_excludingFilters = value;
				RaisePropertyChanged("ExcludingFilters");
			}
		}

		public bool IsIncludingFiltersOr
		{
			get => _isIncludingFiltersOr;

			set
			{
				_isIncludingFiltersOr = value;
				RaisePropertyChanged("IsIncludingFiltersOr");
			}
		}

		public bool IsExcludingFiltersOr
		{
			get => _isExcludingFiltersOr;

			set
			{
				_isExcludingFiltersOr = value;
				RaisePropertyChanged("IsExcludingFiltersOr");
			}
		}

		/// <summary>
		/// Setting either postflop position flag re-derives IsPositionPostlopDoesntMatter before
		/// this property's own change notification is raised.
		/// </summary>
		public bool IsInPositionToHeroOnPostflop
		{
			get => _isInPositionToHeroOnPostflop;

		    set
			{
				_isInPositionToHeroOnPostflop = value;
				UpdateIsPositionDoesntMatterState();
				RaisePropertyChanged("IsInPositionToHeroOnPostflop");
			}
		}

		public bool IsOutOfPositionToHeroOnPostflop
		{
			get => _isOutOfPositionToHeroOnPostflop;

		    set
			{
				_isOutOfPositionToHeroOnPostflop = value;
				UpdateIsPositionDoesntMatterState();
				RaisePropertyChanged("IsOutOfPositionToHeroOnPostflop");
			}
		}

		public bool IsPositionPostlopDoesntMatter
		{
			get => _isPositionPostlopDoesntMatter;

			set
			{
				_isPositionPostlopDoesntMatter = value;
				RaisePropertyChanged("IsPositionPostlopDoesntMatter");
			}
		}

		/// <summary>
		/// Setting either preflop order flag re-derives IsActsOnPreflopDoesntMatter before this
		/// property's own notification.
		/// </summary>
		public bool IsActsOnPreflopBeforeHero
		{
			get => _isActsOnPreflopBeforeHero;

		    set
			{
                _isActsOnPreflopBeforeHero = value;
                UpdateIsActsOnPreflopDoesntMatterState();
                RaisePropertyChanged("IsActsOnPreflopBeforeHero");
			}
		}

		public bool IsActsOnPreflopAfterHero
		{
			get => _isActsOnPreflopAfterHero;

		    set
			{
                _isActsOnPreflopAfterHero = value;
                UpdateIsActsOnPreflopDoesntMatterState();
                RaisePropertyChanged("IsActsOnPreflopAfterHero");
			}
		}

		public bool IsActsOnPreflopDoesntMatter
		{
			get => _isActsOnPreflopDoesntMatter;

			set
			{
				_isActsOnPreflopDoesntMatter = value;
				RaisePropertyChanged("IsActsOnPreflopDoesntMatter");
			}
		}

		public bool IsReg
		{
			get => _isReg;

			set
			{
				_isReg = value;
				RaisePropertyChanged("IsReg");
			}
		}

		public bool IsFish
		{
			get => _isFish;

			set
			{
				_isFish = value;
				RaisePropertyChanged("IsFish");
			}
		}

		public bool IsZoom
		{
			get => _isZoom;

			set
			{
				_isZoom = value;
				RaisePropertyChanged("IsZoom");
			}
		}

		public bool IsNotPacific
		{
			get => _isNotPacific;

			set
			{
				_isNotPacific = value;
				RaisePropertyChanged("IsNotPacific");
			}
		}

		public RangeViewModel ChipsumRange
		{
			get => _chipsumRange;

			set
			{
				_chipsumRange = value;
				RaisePropertyChanged("ChipsumRange");
			}
		}

		/// <summary>
		/// Each street setter raises its own notification first and then refreshes
		/// IsAllStreetsSelected.
		/// </summary>
		public bool ShowOnPreflop
		{
			get => _showOnPreflop;

		    set
			{
				_showOnPreflop = value;
				RaisePropertyChanged("ShowOnPreflop");
				UpdateIsAllStreetsSelectedState();
			}
		}

		public bool ShowOnFlop
		{
			get => _showOnFlop;

		    set
			{
				_showOnFlop = value;
				RaisePropertyChanged("ShowOnFlop");
				UpdateIsAllStreetsSelectedState();
			}
		}

		public bool ShowOnTurn
		{
			get => _showOnTurn;

		    set
			{
				_showOnTurn = value;
                RaisePropertyChanged("ShowOnTurn");
                UpdateIsAllStreetsSelectedState();
			}
		}

		public bool ShowOnRiver
		{
			get => _showOnRiver;

		    set
			{
				_showOnRiver = value;
				RaisePropertyChanged("ShowOnRiver");
                UpdateIsAllStreetsSelectedState();
			}
		}

		public RangeViewModel PlayersLeftInHandRange
		{
			get => _playersLeftInHandRange;

			set
			{
				_playersLeftInHandRange = value;
				RaisePropertyChanged("PlayersLeftInHandRange");
			}
		}

		public bool HideIfPlayerFolded
		{
			get => _hideIfPlayerFolded;

			set
			{
				_hideIfPlayerFolded = value;
				RaisePropertyChanged("HideIfPlayerFolded");
			}
		}

		public RangeViewModel EffStackOnFirstActionRange
		{
			get => _effStackOnFirstActionRange;

			set
			{
				_effStackOnFirstActionRange = value;
				RaisePropertyChanged("EffStackOnFirstActionRange");
			}
		}

		public bool IsEffStackOnFirstActionInBB
		{
			get => _isEffStackOnFirstActionInBB;

			set
			{
				_isEffStackOnFirstActionInBB = value;
				RaisePropertyChanged("IsEffStackOnFirstActionInBB");
			}
		}

		public bool IsEffStackOnFirstActionInM
		{
			get => _isEffStackOnFirstActionInM;

			set
			{
				_isEffStackOnFirstActionInM = value;
				RaisePropertyChanged("IsEffStackOnFirstActionInM");
			}
		}

		public RangeViewModel EffStackOnFirstActionAmongVpipedRange
		{
			get => _effStackOnFirstActionAmongVpipedRange;

			set
			{
				_effStackOnFirstActionAmongVpipedRange = value;
				RaisePropertyChanged("EffStackOnFirstActionAmongVpipedRange");
			}
		}

		public bool IsEffStackOnFirstActionAmongVpipedInBB
		{
			get => _isEffStackOnFirstActionAmongVpipedInBB;

			set
			{
				_isEffStackOnFirstActionAmongVpipedInBB = value;
				RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInBB");
			}
		}

		public bool IsEffStackOnFirstActionAmongVpipedInM
		{
			get => _isEffStackOnFirstActionAmongVpipedInM;

			set
			{
				_isEffStackOnFirstActionAmongVpipedInM = value;
				RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInM");
			}
		}

		public bool IsPlayerDidOpenRaise
		{
			get => _isPlayerDidOpenRaise;

			set
			{
				_isPlayerDidOpenRaise = value;
				RaisePropertyChanged("IsPlayerDidOpenRaise");
			}
		}

		public bool IsPlayerDid3bet
		{
			get => _isPlayerDid3bet;

			set
			{
				_isPlayerDid3bet = value;
				RaisePropertyChanged("IsPlayerDid3bet");
			}
		}

		public bool IsPlayerDidCall3bet
		{
			get => _isPlayerDidCall3bet;

			set
			{
				_isPlayerDidCall3bet = value;
				RaisePropertyChanged("IsPlayerDidCall3bet");
			}
		}

		public bool IsPlayerDidCallOpenRaise
		{
			get => _isPlayerDidCallOpenRaise;

			set
			{
				_isPlayerDidCallOpenRaise = value;
				RaisePropertyChanged("IsPlayerDidCallOpenRaise");
			}
		}

		public bool IsHuOnFlop
		{
			get => _isHuOnFlop;

			set
			{
				_isHuOnFlop = value;
				RaisePropertyChanged("IsHuOnFlop");
			}
		}

		/// <summary>
		/// The setter is public, but any street change recomputes this value from the four street
		/// flags.
		/// </summary>
		public bool IsAllStreetsSelected
		{
			get => _isAllStreetsSelected;

			set
			{
				_isAllStreetsSelected = value;
				RaisePropertyChanged("IsAllStreetsSelected");
			}
		}

		public bool IsIgnored
		{
			get => _isIgnored;

			set
			{
				_isIgnored = value;
				RaisePropertyChanged("IsIgnored");
			}
		}

		public RangeViewModel OpportunitiesRange
		{
			get => _opportunitiesRange;

			set
			{
				_opportunitiesRange = value;
				RaisePropertyChanged("OpportunitiesRange");
			}
		}

		public SelectableMultiEntityViewModel<Filter> OpportunitiesFilterDialog
		{
			get => _opportunitiesFilterDialog;

			set
			{
				_opportunitiesFilterDialog = value;
				RaisePropertyChanged("OpportunitiesFilterDialog");
			}
		}

		/// <summary>
		/// SetModel does not subscribe OnChanged to this dialog; GetModel checks its
		/// WasSelectionChanged flag instead.
		/// </summary>
		public RoomsDialogViewModel RoomsDialog
        {
			get => _roomsDialog;

			set
			{
                _roomsDialog = value;
                RaisePropertyChanged(nameof(RoomsDialog));
            }
		}

		/// <summary>
		/// Public field that is true only while SetModel is assigning the loaded properties.
		/// </summary>
		public bool IsSettingModel;

        /// <summary>
        /// Assigns IsAllStreetsSelected only when the computed value differs, so an unchanged state
        /// raises no extra notification. The value is true only when preflop, flop, turn and river
        /// are all shown.
        /// </summary>
        private void UpdateIsAllStreetsSelectedState()
		{
			bool isAllStreetsSelected = ShowOnPreflop && ShowOnFlop && ShowOnTurn && ShowOnRiver;
			if (IsAllStreetsSelected == isAllStreetsSelected)
			{
				return;
			}
			IsAllStreetsSelected = isAllStreetsSelected;
		}

		/// <summary>
		/// Forwards any property change of a subscribed child view model to Changed, ignoring which
		/// property changed.
		/// </summary>
		private void OnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			Changed();
		}

        /// <summary>
        /// When IsActsOnPreflopBeforeHero is clear, this leaves IsActsOnPreflopDoesntMatter equal
        /// to the negation of IsActsOnPreflopAfterHero, toggling it only when it differs. When
        /// before-hero is set, the flag is left untouched. From the initial state, setting
        /// after-hero flips the flag to false, and clearing after-hero flips it back to true.
        /// </summary>
        private void UpdateIsActsOnPreflopDoesntMatterState()
		{
			if (IsActsOnPreflopDoesntMatter == !IsActsOnPreflopAfterHero)
			{
				return;
			}
			if (IsActsOnPreflopBeforeHero)
			{
				return;
			}
			IsActsOnPreflopDoesntMatter = !IsActsOnPreflopDoesntMatter;
		}

        /// <summary>
        /// Works like the preflop version. While IsOutOfPositionToHeroOnPostflop is clear,
        /// IsPositionPostlopDoesntMatter ends up as the negation of IsInPositionToHeroOnPostflop.
        /// While out-of-position is set, the flag keeps whatever value it had.
        /// </summary>
        private void UpdateIsPositionDoesntMatterState()
        {
            if (IsPositionPostlopDoesntMatter == !IsInPositionToHeroOnPostflop)
            {
                return;
            }
            if (IsOutOfPositionToHeroOnPostflop)
            {
                return;
            }
            IsPositionPostlopDoesntMatter = !IsPositionPostlopDoesntMatter;
        }

        /// <summary>
        /// Raised for any change to either filter list's Items; the event arguments are not
        /// inspected.
        /// </summary>
        private void OnListCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Changed();
		}
	}
}
