using System;
using ZenreVex.Import;

namespace ZenreVex.Config
{
    public partial class ConfigAutoImport
    {
        private Lazy<ISideTrackerDbService> _sideTrackerService;

        /// <summary>
        /// The other tracker's database new hands are taken from, opened on first use; null while
        /// none is set.
        /// </summary>
        public Lazy<ISideTrackerDbService> SideTrackerService
        {
            get
            {
                if (string.IsNullOrWhiteSpace(SideDatabaseName) || SideServerConnection == null)
                    return null;
                return _sideTrackerService ?? (_sideTrackerService = new Lazy<ISideTrackerDbService>(() => SideTrackersHelper.GetSideTrackerService(SideServerConnection, SideDatabaseName)));
            }
        }

        /// <summary>
        /// Forgets the opened database, after its settings changed.
        /// </summary>
        public void ResetSideTrackerService()
        {
            _sideTrackerService = null;
        }
    }
}
