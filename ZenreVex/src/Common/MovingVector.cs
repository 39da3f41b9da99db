/*
 * Pairs a WPF vector with its slot; the text form shows only the vector's coordinates.
 */
using System.Windows;

namespace ZenreVex.Common
{
	public class MovingVector
	{
		public Vector Vector;
		public ElementSlot Slot;

		public override string ToString()
		{
			// Prints "X,Y" with no space; the slot is left out.
			return $"{Vector.X},{Vector.Y}";
		}
	}
}
