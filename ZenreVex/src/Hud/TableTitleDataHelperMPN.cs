using Common;
using ClientServerCommon;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Класс для парсинга заголовка стола из MPN
    /// </summary>
    public class TableTitleDataHelperMPN : ITableTitleDataHelper
    {
        /// <summary>
        /// Получает данные из заголовка стола
        /// </summary>
        /// <param name="tableTitle">Заголовок стола</param>
        /// <returns>Данные о столе</returns>
        public TableTitleData GetData(string tableTitle)
        {
            TableTitleData res = new TableTitleData
            {
                TableTitle = tableTitle
            };
            new StringReader(tableTitle)
                .On("Cap", r => res.IsCap = true)
                .On("Omaha", r => res.IsOmaha = true)
                .On("Fixed", r => res.IsLimit = true)
                .On("Pot Limit", r => res.IsPotLimit = true)
                .On("Table ", r => res.IsTourney = true)
                .On("Blaze", r => res.IsZoom = true);

            // Every title without "Omaha" counts as Hold'em.
            res.IsHoldem = !res.IsOmaha;
            // Tournaments take the text after the last '-', other tables the text between the last
            // two: "A - Rome - 1/2" gives "Rome". With no '-' before the last one, the search
            // start is -1.
            int lastDash = tableTitle.LastIndexOf('-');
            res.TableName = res.IsTourney
                ? tableTitle.FromLastToEnd("-").Trim()
                : new StringReader(tableTitle).SkipTo(lastDash > 0 ? tableTitle.LastIndexOf('-', lastDash - 1) : -1).
                        Skip(1).ReadUntil('-').Trim();

            return res;
        }
    }
}
