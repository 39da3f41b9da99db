using ZenreVex.Common;
using ZenreVex.Common.UndoRedo;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Follows one drag of a page item: the user's action is logged, and at each step the page
    /// works out again the area its items take, so the working area grows with an item dragged
    /// past its edge.
    /// </summary>
    public class StatPageItemDragObserver : IDragObserver
    {
        private readonly StatPageItemViewModel _item;

        public StatPageItemDragObserver(StatPageItemViewModel item)
        {
            _item = item;
        }

        public void OnDragStarted()
        {
            LogSessions.UserActions.LogMessage("User started dragging " + _item.Content);
        }

        public void OnDragDelta()
        {
            _item.FindParent<StatPageViewModel>()?.UpdateItemsArea();
        }

        public void OnDragCompleted()
        {
            _item.FindParent<StatPageViewModel>()?.UpdateItemsArea();
            LogSessions.UserActions.LogMessage("User dropped " + _item.Content);
        }
    }
}
