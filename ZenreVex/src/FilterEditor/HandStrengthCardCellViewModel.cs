using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// One condition of a hand strength expression: what the flop, turn and river boards must be
    /// and what the hand must make on each street, each chosen as a set of flags.
    /// </summary>
    public class HandStrengthCardCellViewModel : ViewModelBase<HandStrengthCardCell>
    {
        public HandStrengthCardCellViewModel(HandStrengthCardCell model) : base(model)
        {
        }

        public List<FlagSelectionViewModel> FlopBoardFlags { get; private set; }
        public List<FlagSelectionViewModel> TurnBoardFlags { get; private set; }
        public List<FlagSelectionViewModel> RiverBoardFlags { get; private set; }
        public List<FlagSelectionViewModel> FlopHandValueFlags { get; private set; }
        public List<FlagSelectionViewModel> TurnHandValueFlags { get; private set; }
        public List<FlagSelectionViewModel> RiverHandValueFlags { get; private set; }

        public override void SetModel(HandStrengthCardCell model)
        {
            FlopBoardFlags = GetFlags(typeof(FlopBoard), (long)model.FlopBoardMask);
            TurnBoardFlags = GetFlags(typeof(TurnBoard), (long)model.TurnBoardMask);
            RiverBoardFlags = GetFlags(typeof(RiverBoard), (long)model.RiverBoardMask);
            FlopHandValueFlags = GetFlags(typeof(HandValues), (long)model.FlopHandValueMask);
            TurnHandValueFlags = GetFlags(typeof(HandValues), (long)model.TurnHandValueMask);
            RiverHandValueFlags = GetFlags(typeof(HandValues), (long)model.RiverHandValueMask);
        }

        public override HandStrengthCardCell GetModel(HandStrengthCardCell model)
        {
            return new HandStrengthCardCell
            {
                FlopBoardMask = (FlopBoard)GetMask(FlopBoardFlags),
                TurnBoardMask = (TurnBoard)GetMask(TurnBoardFlags),
                RiverBoardMask = (RiverBoard)GetMask(RiverBoardFlags),
                FlopHandValueMask = (HandValues)GetMask(FlopHandValueFlags),
                TurnHandValueMask = (HandValues)GetMask(TurnHandValueFlags),
                RiverHandValueMask = (HandValues)GetMask(RiverHandValueFlags)
            };
        }

        /// <summary>
        /// One item for each single-bit value of the flags enum.
        /// </summary>
        private static List<FlagSelectionViewModel> GetFlags(Type enumType, long mask)
        {
            return Enum.GetValues(enumType).Cast<object>()
                .Select(x => Convert.ToInt64(x))
                .Where(x => x != 0 && (x & (x - 1)) == 0)
                .Distinct()
                .Select(x => new FlagSelectionViewModel(Enum.GetName(enumType, x), x, (mask & x) == x))
                .ToList();
        }

        private static long GetMask(IEnumerable<FlagSelectionViewModel> flags)
        {
            return flags.Where(x => x.IsSelected).Aggregate(0L, (all, x) => all | x.Value);
        }
    }
}
