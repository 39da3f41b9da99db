
/*
 * Guesses whether a stats table holds a preflop chart. From each text cell it walks the 5-by-5
 * range that GetCellsRange returns and stops at the first blank or ignored cell. It reports true
 * once 30 cells or more than 300 characters of text are counted.
 */
namespace ZenreVex.Model
{
	public class PreflopChartsDetectionHelper
	{
		public static bool DetectPreflopChart(StatsTable statsTable)
		{
			foreach (StatsTableCell cell in statsTable.Cells)
			{
				if (!(cell.Content is TextCellContent))
				{
					continue;
				}
				int num = 0;
				int i = 0;
				foreach (StatsTableCell item in statsTable.GetCellsRange(cell.Column, cell.Row, 5, 5))
				{
					if (string.IsNullOrWhiteSpace((item.Content as TextCellContent)?.Text))
					{
						break;
					}
					if (item.DisplayOptions != null && item.DisplayOptions.IsIgnored)
					{
						break;
					}
					num++;
					i += item.TextContent?.Text?.Length ?? 0;
				}
				if (num >= 30 || i > 300)
				{
					return true;
				}
			}
			return false;
		}
	}
}
