/*
 * Carries one TableSize to event handlers through the standard EventArgs pattern.
 */
using System;

namespace ZenreVex.Common
{
    public class TableSizeEventArgs : EventArgs
    {
        #region Properties

        public TableSize TableSize;

        #endregion
    }
}
