using System.Collections.Generic;
using System.Linq;
using ZenreVex.Config;

namespace ZenreVex.Import
{
	public partial class ImportViewModel
	{
		/// <summary>
		/// The longest period of hands to import the page offers, in months.
		/// </summary>
		public const int MaxMonthsToImport = 12;

		/// <summary>
		/// The periods are listed so that a period's position is its number of months, all hands
		/// first.
		/// </summary>
		public ImportViewModel()
		{
			AvailableImportPeriods = new List<string> { Properties.Common.All }
				.Concat(Enumerable.Range(1, MaxMonthsToImport).Select(GetImportPeriodName))
				.ToList();
			int months = ConfigImport.I.LastMonthsToImport;
			_importPeriod = AvailableImportPeriods[months >= 0 && months <= MaxMonthsToImport ? months : 0];
			AllowStopCommand = true;
			InitCommands();

			// The page starts as not empty, so that an empty database subscribes it to the auto
			// import.
			_isDatabaseEmpty = false;
			RecalculateControlFieldsAfterImport();
		}
	}
}
