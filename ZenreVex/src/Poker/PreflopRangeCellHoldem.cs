namespace ZenreVex.Poker.Entities
{
    /// <summary>
    /// One cell of the 13x13 hold'em preflop grid, numbered row by row from 0 to 168 with the ace
    /// first: pairs on the diagonal, suited hands above it, offsuit hands below it.
    /// </summary>
    public class PreflopRangeCellHoldem
    {
        private const string RanksFromAce = "AKQJT98765432";

        public readonly int CellNmb;

        public PreflopRangeCellHoldem(int cellNmb)
        {
            CellNmb = cellNmb;
        }

        /// <summary>
        /// The hand the cell stands for, e.g. "AA", "AKs" (cell 1) or "AKo" (cell 13).
        /// </summary>
        public override string ToString()
        {
            int row = CellNmb / 13;
            int col = CellNmb % 13;

            if (row == col)
                return $"{RanksFromAce[row]}{RanksFromAce[row]}";

            return row < col
                ? $"{RanksFromAce[row]}{RanksFromAce[col]}s"
                : $"{RanksFromAce[col]}{RanksFromAce[row]}o";
        }
    }
}
