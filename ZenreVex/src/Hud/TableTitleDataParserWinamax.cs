using ClientServerCommon;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Класс для парсинга имени стола из Winamax
    /// </summary>
    public class TableTitleDataParserWinamax : ITableTitleDataHelper
    {
        /// <summary>
        /// Получает данные из заголовка стола
        /// В Winamax в заголовке нет имени, оно разделено прямым слэшем с GUID-ом
        /// </summary>
        /// <param name="tableTitle">Заголовок стола</param>
        /// <returns>Данные о столе</returns>
        public TableTitleData GetData(string tableTitle)
        {
            TableTitleData res = new TableTitleData {TableTitle = tableTitle};
            // The name is the trimmed text before the '/'. Only IsOmaha and IsTourney are set, so
            // IsHoldem, IsCap, IsLimit, IsPotLimit and IsZoom keep their defaults.
            new StringReader(tableTitle)
                .ReadUntil('/', x => res.TableName = x.Trim())
                .On("Omaha", x => res.IsOmaha = true)
                .On("Tournament", x => res.IsTourney = true);

            return res;
        }
    }
}
