using System;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// A string that StringTriggersSet watches for in a stream of characters; OnTrigged runs once it
	/// has been matched. The trigger is dropped when MaxLengthToCheck characters have passed since
	/// InitialIndex without a match.
	/// </summary>
	public class StringTrigger
	{
		public string TriggerString { get; set; }
		public int InitialIndex { get; set; }
		public int? MaxLengthToCheck { get; set; }
		public Action OnTrigged { get; set; }
		/// <summary>
		/// How many characters of TriggerString have been matched so far.
		/// </summary>
		public int HitLength { get; set; }
		public char FirstChar => TriggerString[0];
	}
}
