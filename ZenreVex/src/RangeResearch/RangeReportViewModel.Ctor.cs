using System;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.Common.Controls.CustomControls;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public partial class RangeReportViewModel
    {
        /// <summary>
        /// Shows the report with the choices it offers, kept up to date as the user's popup
        /// profiles, aliases, colour markers and game types change, and opens its stored result.
        /// Its own edits are saved as they are made, once the report is loaded.
        /// </summary>
        public RangeReportViewModel(RangeReport model)
        {
            dbService = Workflow.Get<IRangeResearchDbService>();

            AvailableRooms = Enum.GetValues(typeof(Rooms)).Cast<Rooms>().ToList();
            AvailableGameTypes = ConfigGameTypes.I.GameTypes;
            RefillAvailableProfiles();
            RefillAvailableAliases();

            SetModel(model);
            RefillAvailableColorMarkers();
            HasReportResult = dbService.HasData(model.Id);
            if (HasReportResult)
                OpenReport();

            PropertyChanged += RangeReportViewModel_PropertyChanged;
            BaseStatsRange.ItemEdited += BaseStatsRangeViewModel_ItemEdited;
            Expression.PropertyChanged += StatViewModel_PropertyChanged;

            var events = Workflow.EventAggregator;
            events.GetEvent<SingletonChanged<ConfigColorMarkers>>().Subscribe(CustomColorMarkersControl_SubItemsChanged);
            events.GetEvent<SingletonChanged<ConfigGameTypes>>().Subscribe(CustomGameTypes_ItemDeleted);
            events.GetEvent<MultiEntityCreated<PopupProfile>>().Subscribe(Workflow_EntityAdded);
            events.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(Workflow_EntityDeleted);
            events.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(Workflow_EntityEdited);
            events.GetEvent<MultiEntityCreated<PlayerAlias>>().Subscribe(PlayerControl_EntityAdded);
            events.GetEvent<MultiEntityDeleted<PlayerAlias>>().Subscribe(PlayerControl_EntityDeleted);
            events.GetEvent<MultiEntitySaved<PlayerAlias>>().Subscribe(PlayerControl_EntityEdited);
        }

        /// <summary>
        /// Reads the stored result in the background, in the game type it was built for, and
        /// shows it.
        /// </summary>
        private async void OpenReport()
        {
            RangeReportResultHeader header = dbService.GetReportHeader(Model.Id);
            if (header?.Report == null)
                return;

            IsOpeningReport = true;
            RangeReportResultData data = await Task.Run(() => dbService.GetReportData(Model.Id, header.Report.GameTypeOptionId, this));
            Result = new RangeReportResultViewModel(new RangeReportResult { Header = header, Data = data });
            IsOpeningReport = false;
        }
    }
}
