using ZenreVex.Database;

namespace ZenreVex.Import
{
    public static class DatabaseTypesHelper
    {
        /// <summary>
        /// The databases of all the other trackers hands can be imported from.
        /// </summary>
        public static DatabaseTypes AllDatabaseTypes => DatabaseTypes.PT4 | DatabaseTypes.HM2 | DatabaseTypes.HM1;
    }
}
