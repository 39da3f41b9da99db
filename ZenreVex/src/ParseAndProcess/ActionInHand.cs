using System;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// One action of a hand with the situation it was taken in. Amount is the bet size for a bet,
	/// the raise-to total for a raise and the chips called for a call. The "Eff" values are limited
	/// to what the other players still in the hand can match. Hand fills everything but the parsed
	/// values when it walks through the actions.
	/// </summary>
	public class ActionInHand
	{
		public ActionInHand(ActionParsedData parsedData, Streets street)
		{
			Nickname = parsedData.Nickname;
			Type = parsedData.Type;
			AmountAdded = parsedData.Amount;
			IsAllin = parsedData.IsAllin;
			Street = street;
		}

		public string Nickname { get; }
		public ActionTypes Type { get; }
		public Streets Street { get; }
		/// <summary>
		/// Chips this action put into the pot.
		/// </summary>
		public double AmountAdded { get; }
		public bool IsAllin { get; }

		public PlayerInHand Player { get; set; }
		public double Amount { get; set; }
		/// <summary>
		/// The last action before this one on the same street that is not a fold; null for the first.
		/// </summary>
		public ActionInHand PreviousNonFoldAction { get; set; }
		/// <summary>
		/// Who acts after this action; null when nobody is left to act.
		/// </summary>
		public PlayerInHand NextPlayerToAct { get; set; }

		public double PotBeforeAction { get; set; }
		public double AmountToCall { get; set; }
		public double EffStacksize { get; set; }
		public bool IsRaisePossible { get; set; }
		/// <summary>
		/// The bet sizes the player could choose from here (empty when a bet was already made).
		/// </summary>
		public Range PossibleBetAmountRange { get; set; }
		/// <summary>
		/// The raise-to totals the player could choose from here (empty when no raise was possible).
		/// </summary>
		public Range PossibleRaiseAmountRange { get; set; }

		internal double BBAmount { get; set; }
		internal double M { get; set; }

		/// <summary>
		/// The pot the player plays for after calling: the pot before the action plus the amount to call.
		/// </summary>
		public double EffPotBeforeAction => PotBeforeAction + AmountToCall;

		private double AmountEff => Math.Min(Amount, Amount - AmountAdded + EffStacksize);

		public double EffStacksizeInBB => Divide(EffStacksize, BBAmount);
		public double EffStacksizeInM => Divide(EffStacksize, M);
		public double EffStacksizeToPrevAction => Divide(EffStacksize, PreviousNonFoldAction?.Amount ?? 0);

		public double AmountToPot => Divide(AmountEff, EffPotBeforeAction);
		public double AmountEffInBB => Divide(AmountEff, BBAmount);
		public double AmountEffInM => Divide(AmountEff, M);
		public double AmountToPrevAction => Divide(AmountEff, PreviousNonFoldAction?.Amount ?? 0);

		/// <summary>
		/// An all-in, or an action that leaves less than a tenth of the effective stack behind.
		/// </summary>
		public bool IsAlmostAllin => IsAllin || AmountAdded > 0 && EffStacksize > 0 && EffStacksize - AmountAdded < EffStacksize * 0.1;

		private static double Divide(double value, double by)
		{
			return by > 0 ? (value / by).RoundDeviation() : 0;
		}
	}
}
