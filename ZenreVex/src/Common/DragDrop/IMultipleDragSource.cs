using System.Collections.Generic;

namespace ZenreVex.Common
{
    /// <summary>
    /// A view model that drags several payloads at once; none cancels the drag.
    /// </summary>
    public interface IMultipleDragSource
    {
        List<object> GetDragDatas();
    }
}
