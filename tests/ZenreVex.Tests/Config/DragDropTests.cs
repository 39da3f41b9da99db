/*
 * Tests how DragDropCastHelper routes a drag to the drop-receiver interface matching the payload's
 * type. Target implements receivers for two payload types and records every query and every drop,
 * so the test can see which overload ran and how often.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Model;
using Xunit;

namespace ZenreVex.Tests.Config
{
    public class DragDropTests
    {
        private class FilterSource : IDragSource
        {
            public object Data;
            /// <summary>
            /// Returns Data as set, so a source with no Data gives a null payload.
            /// </summary>
            public object GetDragData() => Data;
        }

        private class Target : IDropReceiver<Filter>, IDropReceiver<Badge>
        {
            public bool TakesFilters;
            public readonly List<object> Received = new List<object>();
            public readonly List<object> Asked = new List<object>();

            public bool OnDragOver(Filter data) { Asked.Add(data); return TakesFilters; }
            public void Receive(Filter data) => Received.Add(data);
            public bool OnDragOver(Badge data) { Asked.Add(data); return true; }
            public void Receive(Badge data) => Received.Add(data);
        }

        [Fact]
        public void DropIsRoutedToTheReceiverOfItsPayloadType()
        {
            var filter = new Filter { Id = 5 };
            var target = new Target();

            // A source without data yields no drag info at all.
            Assert.Null(DragDropCastHelper.GetDragData(new FilterSource()));

            var dragInfo = DragDropCastHelper.GetDragData(new FilterSource { Data = filter });
            // CanDrop asks the Filter receiver, not the Badge one that always accepts, so the
            // answer follows TakesFilters.
            Assert.False(DragDropCastHelper.CanDrop(target, dragInfo));
            target.TakesFilters = true;
            Assert.True(DragDropCastHelper.CanDrop(target, dragInfo));
            // Each CanDrop call asked once, which is why filter appears twice in Asked.
            Assert.Equal(new object[] { filter, filter }, target.Asked);

            // The target is passed as object, so the helper has to find Receive(Filter) from the
            // payload's type.
            DragDropCastHelper.Drop((object)target, dragInfo);
            Assert.Equal(new object[] { filter }, target.Received);
        }
    }
}
