using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Picks the popup profile that opens from a cell; 0 is no popup.
    /// </summary>
    public class AssignedPopupDialogViewModel : ObservableObject
    {
        private PopupProfile _selectedPopup;
        private List<PopupProfile> _availablePopups;

        public AssignedPopupDialogViewModel(int assignedPopupId)
        {
            AssigenPopupId = assignedPopupId;
        }

        /// <summary>
        /// The popup profiles there are, read when first shown.
        /// </summary>
        public List<PopupProfile> AvailablePopups =>
            _availablePopups ?? (_availablePopups = Workflow.Get<Repository<PopupProfile>>()?.ListObjects.OrderBy(x => x.Name).ToList() ?? new List<PopupProfile>());

        public PopupProfile SelectedPopup
        {
            get => _selectedPopup ?? (AssigenPopupId != 0 ? _selectedPopup = AvailablePopups.FirstOrDefault(x => x.Id == AssigenPopupId) : null);
            set
            {
                _selectedPopup = value;
                AssigenPopupId = value?.Id ?? 0;
                RaisePropertyChanged(nameof(SelectedPopup));
            }
        }

        public int AssigenPopupId { get; private set; }
    }
}
