/*
 * Edits a GameType through bindable properties: SetModel copies the model's betting-structure
 * flags, table-kind flags and three ranges in, and GetModel writes them back into a supplied
 * GameType. The setters keep two exclusion rules. Assigning true to one of IsNoLimit, IsLimit,
 * IsPotLimit or IsNoLimitOrPotLimit clears the other three, and IsCash and IsTourney clear each
 * other. Assigning false clears nothing, so every flag of a group may be false at once. Each
 * setter raises its own change notification, including those reached through clearing.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	public class GameTypeViewModel : ViewModelBase<GameType>
	{

		#region Variables

		private bool _isNoLimit;
		private bool _isLimit;
		private bool _isPotLimit;
		private bool _isCash;
		private bool _isTourney;
		private bool _isZoom;
		private bool _isCap;
		private RangeViewModel _playersRange;
		private RangeViewModel _tableSizeRange;
		private RangeViewModel _bbAmountRange;
		private bool _isNoLimitOrPotLimit;

		#endregion

		#region Constructors

		public GameTypeViewModel(GameType model, bool setModel = true, object parent = null) : base(model, setModel, parent)
		{
		}

		#endregion

		#region Virtual methods

		/// <summary>
		/// Assignment goes through the setters, so the exclusion rules apply while copying, and a
		/// model with two betting flags set loses all but the last one assigned.
		/// </summary>
		public override void SetModel(GameType model)
		{
			IsNoLimit = model.IsNoLimit;
			IsLimit = model.IsLimit;
			IsPotLimit = model.IsPotLimit;

			// Assigned after the three single flags, so a model with IsNoLimitOrPotLimit true ends
			// with IsNoLimit, IsLimit and IsPotLimit false here.
			IsNoLimitOrPotLimit = model.IsNoLimitOrPotLimit;

			IsCash = model.IsCash;
			IsTourney = model.IsTourney;
			IsZoom = model.IsZoom;
			IsCap = model.IsCap;

			// Fresh RangeViewModel instances replace the old ones on every call. Players-in-hand
			// and table size forbid right infinity, while BBAmountRange keeps the constructor
			// defaults.
			PlayersInHandRange = new RangeViewModel(model.PlayersInHandRange, null){IsRightInfinityPossible = false};
			TableSizeRange = new RangeViewModel(model.TableSizeRange, null){IsRightInfinityPossible = false};
			BBAmountRange = new RangeViewModel(model.BBAmountRange);
		}

		/// <summary>
		/// Mutates and returns the passed instance. Each range is rebuilt from its RangeViewModel,
		/// and IsNoLimitOrPotLimit is written last, after the other flags.
		/// </summary>
		public override GameType GetModel(GameType model)
		{
			model.IsNoLimit = IsNoLimit;
			model.IsLimit = IsLimit;
			model.IsPotLimit = IsPotLimit;

			model.IsCash = IsCash;
			model.IsTourney = IsTourney;
			model.IsZoom = IsZoom;
			model.IsCap = IsCap;

			model.PlayersInHandRange = PlayersInHandRange.GetModel();
			model.TableSizeRange = TableSizeRange.GetModel();
			model.BBAmountRange = BBAmountRange.GetModel();

			model.IsNoLimitOrPotLimit = IsNoLimitOrPotLimit;

			return model;
		}

		#endregion

		#region Properties

		public bool IsNoLimit
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isNoLimit;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isNoLimit = value;
				// Clearing calls the other setters with false, which skip this branch, so there is
				// no recursion. For example, IsNoLimit = true sets the other three false and
				// raises four notifications in all.
				if( value )
				{
					IsPotLimit = false;
					IsLimit = false;
					IsNoLimitOrPotLimit = false;
				}

				RaisePropertyChanged( nameof( IsNoLimit ) );
			}
		}

		public bool IsLimit
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isLimit;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isLimit = value;
				if( value )
				{
					IsPotLimit = false;
					IsNoLimit = false;
					IsNoLimitOrPotLimit = false;
				}

				RaisePropertyChanged( nameof( IsLimit ) );
			}
		}

		public bool IsPotLimit
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isPotLimit;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isPotLimit = value;
				if( value )
				{
					IsLimit = false;
					IsNoLimit = false;
					IsNoLimitOrPotLimit = false;
				}

				RaisePropertyChanged( nameof( IsPotLimit ) );
			}
		}

		public bool IsCash
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isCash;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isCash = value;
				// Only a true value clears IsTourney, so setting IsCash false leaves both false.
				if( value ) IsTourney = false;

				RaisePropertyChanged( nameof( IsCash ) );
			}
		}

		public bool IsTourney
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isTourney;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isTourney = value;
				if( value ) IsCash = false;

				RaisePropertyChanged( nameof( IsTourney ) );
			}
		}

		public bool IsZoom
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isZoom;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isZoom = value;

				RaisePropertyChanged( nameof( IsZoom ) );
			}
		}

		public bool IsCap
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isCap;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isCap = value;

				RaisePropertyChanged( nameof( IsCap ) );
			}
		}

		public RangeViewModel PlayersInHandRange
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _playersRange;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_playersRange = value;
				RaisePropertyChanged( nameof(PlayersInHandRange) );
			}
		}

		public RangeViewModel TableSizeRange
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _tableSizeRange;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_tableSizeRange = value;
				RaisePropertyChanged( nameof(TableSizeRange) );
			}
		}

		public RangeViewModel BBAmountRange
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _bbAmountRange;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_bbAmountRange = value;
				RaisePropertyChanged( nameof(BBAmountRange) );
			}
		}

		public bool IsNoLimitOrPotLimit
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _isNoLimitOrPotLimit;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_isNoLimitOrPotLimit = value;
				// The combined flag excludes the three single ones just as they exclude it.
				if( value )
				{
					IsPotLimit = false;
					IsLimit = false;
					IsNoLimit = false;
				}
				RaisePropertyChanged( nameof( IsNoLimitOrPotLimit ) );
			}
		}

		#endregion
	}
}
