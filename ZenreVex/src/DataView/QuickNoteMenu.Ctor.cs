using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class QuickNoteMenu
    {
        /// <summary>
        /// The menu is rebuilt when the quick notes of one of its note groups are saved.
        /// </summary>
        public QuickNoteMenu()
        {
            Workflow.EventAggregator.GetEvent<QuickNotesSaved>().Subscribe(UpdateMenuItems);
        }
    }
}
