/*
 * Holds a list of element slots and prints the first two as "A x B".
 */
using System.Collections.Generic;

namespace ZenreVex.Common
{
	public class IntersectingPair
	{
		public List<ElementSlot> Slots;

		public override string ToString()
		{
			// Needs at least two slots; any extra slots are not printed.
			return Slots[0] + " x " + Slots[1];
		}
	}
}
