/*
 * Event data saying whether table stats mode was turned on or off.
 */
using System;

namespace ZenreVex.DataView
{
	public class TableStatsModeChangedEventArgs : EventArgs
	{
		public bool IsTableStatsModeActivated;
	}
}
