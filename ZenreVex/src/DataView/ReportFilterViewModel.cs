/*
 * Moves a ReportFilter into editors and back. SetModel builds a hand filter editor and one
 * RangeViewModel for each range, each paired with a second range (ZeroToInf, or 2 to 10 for table
 * size), and copies the bounty flag and the room. GetModel writes the editors' values into the
 * given filter and returns that same instance. GetModel reads the editors SetModel built, so
 * SetModel must have run first on this instance.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The editor of a whole report filter: the hand filter, the rebuys and the tournament
    /// details.
    /// </summary>
    public class ReportFilterViewModel : ViewModelBase<ReportFilter>
    {
        private ReportHandDataFilterViewModel reportHandDataFilter;
        private RangeViewModel rebuysRange;
        private RangeViewModel buyIn;
        private RangeViewModel initialStacksizeInBb;
        private RangeViewModel totalPlayers;
        private RangeViewModel tournamentTableSize;
        private bool hasBounty;
        private Rooms? tournamentRoom;

        public ReportFilterViewModel(ReportFilter model, bool setModel, object parent) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// The filter being edited; the state view model swaps it for a new one before SetModel.
        /// </summary>
        public new ReportFilter Model
        {
            get => base.Model;
            set => base.Model = value;
        }

        /// <summary>
        /// Each call replaces every editor with a new one, so edits made in the previous editors
        /// are lost; the setters raise PropertyChanged so bound views switch to the new editors.
        /// </summary>
        public override void SetModel(ReportFilter model)
        {
            var trny = model.TournamentInfoFilter;

            // Passing null gives the hand filter editor no observer to notify; its values come
            // back here only through GetModel.
            ReportHandDataFilter = new ReportHandDataFilterViewModel(model.ReportHandDataFilter, null);
            RebuysRange = new RangeViewModel(model.RebuysRange, Range.ZeroToInf);
            BuyIn = new RangeViewModel(trny.BuyIn, Range.ZeroToInf);
            InitialStacksizeInBb = new RangeViewModel(trny.InitialStacksizeInBb, Range.ZeroToInf);
            TotalPlayers = new RangeViewModel(trny.TotalPlayers, Range.ZeroToInf);
            // Table size is paired with 2 to 10, the span a new ReportHandDataFilter uses for its
            // TableSize, and unlike the other ranges it has IsRightInfinityPossible turned off.
            TournamentTableSize = new RangeViewModel(trny.TableSize, new Range(2, 10)) { IsRightInfinityPossible = false };
            HasBounty = trny.HasBounty;
            TournamentRoom = trny.Room;
        }

        public override ReportFilter GetModel(ReportFilter model)
        {
            // The hand filter is read into a fresh ReportHandDataFilter, which starts from a new
            // filter's defaults, instead of into the object the model holds.
            model.ReportHandDataFilter = ReportHandDataFilter.GetModel(new ReportHandDataFilter());
            model.RebuysRange = RebuysRange.GetModel();

            // The tournament filter is not replaced: its existing object gets the new values, so
            // anything else holding the same TournamentInfoFilter sees them too.
            var trny = model.TournamentInfoFilter;
            trny.BuyIn = BuyIn.GetModel();
            trny.InitialStacksizeInBb = InitialStacksizeInBb.GetModel();
            trny.TotalPlayers = TotalPlayers.GetModel();
            trny.TableSize = TournamentTableSize.GetModel();
            trny.HasBounty = HasBounty;
            trny.Room = TournamentRoom;

            return model;
        }

        /// <summary>
        /// Each setter raises PropertyChanged with its own name so a bound view picks up the editor
        /// SetModel created.
        /// </summary>
        public ReportHandDataFilterViewModel ReportHandDataFilter
        {
            get => reportHandDataFilter;
            set
            {
                reportHandDataFilter = value;
                RaisePropertyChanged(nameof(ReportHandDataFilter));
            }
        }

        public RangeViewModel RebuysRange
        {
            get => rebuysRange;
            set
            {
                rebuysRange = value;
                RaisePropertyChanged(nameof(RebuysRange));
            }
        }

        public RangeViewModel BuyIn
        {
            get => buyIn;
            set
            {
                buyIn = value;
                RaisePropertyChanged(nameof(BuyIn));
            }
        }

        public RangeViewModel InitialStacksizeInBb
        {
            get => initialStacksizeInBb;
            set
            {
                initialStacksizeInBb = value;
                RaisePropertyChanged(nameof(InitialStacksizeInBb));
            }
        }

        public RangeViewModel TotalPlayers
        {
            get => totalPlayers;
            set
            {
                totalPlayers = value;
                RaisePropertyChanged(nameof(TotalPlayers));
            }
        }

        public RangeViewModel TournamentTableSize
        {
            get => tournamentTableSize;
            set
            {
                tournamentTableSize = value;
                RaisePropertyChanged(nameof(TournamentTableSize));
            }
        }

        public bool HasBounty
        {
            get => hasBounty;
            set
            {
                hasBounty = value;
                RaisePropertyChanged(nameof(HasBounty));
            }
        }

        public Rooms? TournamentRoom
        {
            get => tournamentRoom;
            set
            {
                tournamentRoom = value;
                RaisePropertyChanged(nameof(TournamentRoom));
            }
        }
    }
}
