/*
 * Turns drag sources into a DragInfo bundle and routes that bundle to drop targets by which
 * IDropReceiver<T> interfaces the target implements. GetDragData builds the bundle from a single
 * or a multiple source. CanDrop asks each matching receiver whether it accepts its payload, and
 * the Drop overloads hand the payload over. CanDrop and Drop test the same payload types in the
 * same order, so a type added to one belongs in the other too.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    public class DragDropCastHelper
    {
        public static DragInfo GetDragData(object dragSource)
        {
            // Both branches fill this one instance, so a source that implements neither interface
            // gets an empty DragInfo back rather than null.
            var dragData = new DragInfo();
            // IDragSource is tested first, so a source implementing both interfaces is treated as
            // a single-item source.
            if (dragSource is IDragSource)
            {
                var data = dragSource.Cast<IDragSource>().GetDragData();
                // A null payload from a single source cancels the drag by returning null instead
                // of an empty bundle.
                if (data is null) return null;
                dragData.AddDataAndCast(data);
            }
            else if (dragSource is IMultipleDragSource)
            {
                var dataList = dragSource.Cast<IMultipleDragSource>().GetDragDatas();
                dataList.NotNull().ForEach(dragData.AddDataAndCast);
                // Every item goes through AddDataAndCast into Datas; when none were added, the
                // drag is cancelled with null just as in the single-source case.
                if (dragData.Datas.Count == 0) return null;
            }

            return dragData;
        }

        public static bool CanDrop(object dropTarget, DragInfo dragInfo)
        {
            // The checks short-circuit, so the first receiver whose OnDragOver returns true
            // decides and later types are not asked. The whole bundle is offered before any typed
            // item.
            if (dropTarget is IDropReceiver<DragInfo> && (dropTarget as IDropReceiver<DragInfo>).OnDragOver(dragInfo)) return true;
            // Each typed check needs both a non-null payload of that type in the bundle and a
            // matching receiver.
            if (dragInfo.GetData<Filter>() != null && dropTarget is IDropReceiver<Filter> receiver && receiver.OnDragOver(dragInfo.GetData<Filter>()))
                return true;
            if (dragInfo.GetData<Badge>() != null && dropTarget is IDropReceiver<Badge> badgeReceiver && badgeReceiver.OnDragOver(dragInfo.GetData<Badge>()))
                return true;
            if (dragInfo.GetData<ExpressionStat>() != null && dropTarget is IDropReceiver<ExpressionStat> expressionReceiver && expressionReceiver.OnDragOver(dragInfo.GetData<ExpressionStat>()))
                return true;
            if (dragInfo.GetData<StatPageItemViewModel>() != null && dropTarget is IDropReceiver<StatPageItemViewModel> statReceiver && statReceiver.OnDragOver(dragInfo.GetData<StatPageItemViewModel>()))
                return true;
            if (dragInfo.GetData<List<ITreeItem>>() != null && dropTarget is IDropReceiver<List<ITreeItem>> rangesReceiver && rangesReceiver.OnDragOver(dragInfo.GetData<List<ITreeItem>>()))
                return true;
            if (dragInfo.GetData<PostflopDiagramDragInfo>() != null && dropTarget is IDropReceiver<PostflopDiagramDragInfo> diagramReceiver && diagramReceiver.OnDragOver(dragInfo.GetData<PostflopDiagramDragInfo>()))
                return true;
            if (dragInfo.GetData<StatsTableCellViewModel>() != null && dropTarget is IDropReceiver<StatsTableCellViewModel> && dropTarget.Cast<IDropReceiver<StatsTableCellViewModel>>().OnDragOver(dragInfo.GetData<StatsTableCellViewModel>()))
                return true;
            
            return false;
        }

        public static void Drop<T>(T data, object dropTarget)
        {
            // A target that does not implement IDropReceiver<T> is skipped without any error.
            if (dropTarget is IDropReceiver<T>) (dropTarget as IDropReceiver<T>).Receive(data);
        }

        public static void Drop(object dropTarget, DragInfo dragInfo)
        {
            // Nothing here stops early, so a target implementing several receiver interfaces gets
            // one Receive call per matching payload, and OnDragOver is not asked again before
            // Receive.
            if (dropTarget is IDropReceiver<DragInfo>) (dropTarget as IDropReceiver<DragInfo>).Receive(dragInfo);

            if (dragInfo.GetData<Filter>() != null && dropTarget is IDropReceiver<Filter>) (dropTarget as IDropReceiver<Filter>).Receive(dragInfo.GetData<Filter>());
            if (dragInfo.GetData<Badge>() != null && dropTarget is IDropReceiver<Badge>) (dropTarget as IDropReceiver<Badge>).Receive(dragInfo.GetData<Badge>());
            if (dragInfo.GetData<ExpressionStat>() != null && dropTarget is IDropReceiver<ExpressionStat>) (dropTarget as IDropReceiver<ExpressionStat>).Receive(dragInfo.GetData<ExpressionStat>());
            if (dragInfo.GetData<StatPageItemViewModel>() != null && dropTarget is IDropReceiver<StatPageItemViewModel>) (dropTarget as IDropReceiver<StatPageItemViewModel>).Receive(dragInfo.GetData<StatPageItemViewModel>());
            if (dragInfo.GetData<List<ITreeItem>>() != null && dropTarget is IDropReceiver<List<ITreeItem>>) (dropTarget as IDropReceiver<List<ITreeItem>>).Receive(dragInfo.GetData<List<ITreeItem>>());
            if (dragInfo.GetData<PostflopDiagramDragInfo>() != null && dropTarget is IDropReceiver<PostflopDiagramDragInfo>) (dropTarget as IDropReceiver<PostflopDiagramDragInfo>).Receive(dragInfo.GetData<PostflopDiagramDragInfo>());
            if (dragInfo.GetData<StatsTableCellViewModel>() != null && dropTarget is IDropReceiver<StatsTableCellViewModel>) (dropTarget as IDropReceiver<StatsTableCellViewModel>).Receive(dragInfo.GetData<StatsTableCellViewModel>());
        }
    }
}
