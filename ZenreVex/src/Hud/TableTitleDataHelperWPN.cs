using ZenreVex.ParseAndProcess.Parsers;
using ClientServerCommon;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Класс для парсинга заголовка стола из WPN
    /// </summary>
    public class TableTitleDataHelperWPN : ITableTitleDataHelper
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
            // TableName is the trimmed text up to the '-'. "Cap" and "CAP" are both checked, so
            // either spelling sets IsCap. IsZoom is never set here.
            new StringReader(tableTitle)
                .On("Cap", r => res.IsCap = true)
                .ReadUntil('-', x => res.TableName = x.Trim())
                .On("CAP", r => res.IsCap = true)
                .On("Omaha", r => res.IsOmaha = true)
                .On("Fixed", r => res.IsLimit = true)
                .On("Pot Limit", r => res.IsPotLimit = true)
                .On("Table ", r => res.IsTourney = true);
               
            // Every title without "Omaha" counts as Hold'em.
            res.IsHoldem = !res.IsOmaha;

            return res;
        }
    }
}
