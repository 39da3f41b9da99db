/*
 * Fluent builder for an ActionInFilter. Every property getter and method writes one field of the
 * held filter and returns this same builder, so a filter is described as a chain such as
 * Player.Raise.With(par, 3).PlayerId(5).Build(). Repeated setters overwrite each other, so
 * Player.Villain.Call.Fold ends as a villain fold.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	public class ActionInFilterBuilder
	{
		private ActionInFilter _actionFilter;

		/// <summary>
		/// Reading the property is what sets the field, so merely evaluating Villain or Player
		/// changes the filter.
		/// </summary>
		public ActionInFilterBuilder Villain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				_actionFilter.IsPlayersAction = false;
				return this;
			}
		}

		public ActionInFilterBuilder Player
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				_actionFilter.IsPlayersAction = true;
				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilterBuilder With(ActionParameters par, double value)
		{
			_actionFilter.Pars.AddOrSet(par, value);
			return this;
		}

		/// <summary>
		/// Only one action type is held, so the last type property read in a chain wins; for
		/// example, Raise.Call leaves Call.
		/// </summary>
		public ActionInFilterBuilder Raise
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				_actionFilter.Type = ActionTypes.Raise;
				return this;
			}
		}

		public ActionInFilterBuilder Call
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				_actionFilter.Type = ActionTypes.Call;
				return this;
			}
		}

		public ActionInFilterBuilder Fold
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				_actionFilter.Type = ActionTypes.Fold;
				return this;
			}
		}

		public ActionInFilterBuilder Bet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				_actionFilter.Type = ActionTypes.Bet;
				return this;
			}
		}

		public ActionInFilterBuilder Check
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				_actionFilter.Type = ActionTypes.Check;
				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilterBuilder PlayerId(int id)
		{
			_actionFilter.PlayerId = id;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionInFilter Build()
		{
			// Build does no validation, and fields that were never set keep the filter's earlier
			// values.
			return _actionFilter;
		}
	}
}
