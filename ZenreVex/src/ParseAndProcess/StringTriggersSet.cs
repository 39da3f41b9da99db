using System;
using System.Collections.Generic;
using Common;

namespace ZenreVex.ParseAndProcess
{
	public class StringTriggersSet
	{
		private char[] _firstChars;
		private bool _wasFirstCharChanged;
		/// <summary>
		/// Trigger that currently checking
		/// </summary>
		private StringTrigger _currentTrigger;
		public bool HasTriggers => _triggers?.Count > 0;
		private List<StringTrigger> _triggers;
		/// <summary>
		/// If InitialIndex of some trigger with MaxLengthToCheck + InitialIndex is less than this variable
		/// triggers have to be checked
		/// </summary>
		private int _triggerWithMaxLengthCheckInitialIndex;
		public char MaxChar = '\0';

		public void AddTriggers(List<StringTrigger> triggers)
		{
			_triggers = triggers;
			_triggers.SortBy(x => x.FirstChar);
			UpdateFirstChars();
		}

		public void AddTrigger(string triggerString, int initialIndex, int? maxLengthToCheck, Action action)
		{
			if (_triggers == null)
			{
				_triggers = new List<StringTrigger>();
			}
			_triggers.Add(new StringTrigger
			{
				InitialIndex = initialIndex,
				MaxLengthToCheck = maxLengthToCheck,
				OnTrigged = action,
				TriggerString = triggerString,
			});
			_triggers.SortBy(x => x.FirstChar);
			UpdateFirstChars();
		}
		
		/// <summary>
		/// Check if we've just started or not
		/// </summary>
		public void Check(char c, int currentIndex)
		{
			// Only one trigger is followed at a time; _wasFirstCharChanged is true while no
			// trigger is partly matched, so a fresh character is looked up by its first char.
			if (_wasFirstCharChanged)
			{
				//check first chars
				if (ContainsFirst(c))
				{
					_wasFirstCharChanged = false;
					//has first char, remembering it
					_currentTrigger = _triggers[_firstChars.IndexOf(c)];						
					if (_currentTrigger.TriggerString.Length == 1)
					{
						//one length trigger without children
						RemoveTrigger(_currentTrigger);
						// The trigger is removed before its action runs, so an action that adds or
						// removes triggers sees the list without it and it fires only once.
						_currentTrigger.OnTrigged();
					}
					else
					{
						_currentTrigger.HitLength = 1;
					}
				}
				CheckLength(currentIndex);
			}
			else
			{
				//check next char in current trigger
				if (_currentTrigger.TriggerString[_currentTrigger.HitLength] == c)
				{
					_currentTrigger.HitLength++;
					if (_currentTrigger.HitLength == _currentTrigger.TriggerString.Length)
					{
						//trigged
						RemoveTrigger(_currentTrigger);
						_currentTrigger.OnTrigged();
					}
					CheckLength(currentIndex);
				}
				else
				{
					//wrong
					_currentTrigger.HitLength = 0;
					// On a mismatch the character that broke the match is not retried as a new
					// first char.
					_currentTrigger = null;
					_wasFirstCharChanged = true;
					CheckLength(currentIndex);
				}
			}
		}

		public void RemoveTrigger(StringTrigger trigger)
		{
			_triggers.Remove(trigger);
			_wasFirstCharChanged = true;
			UpdateFirstChars();
		}

		/// <summary>
		/// Check triggers to remove first if they are too old
		/// </summary>
		public void CheckLength(int currentIndex)
		{
			if (currentIndex >= _triggerWithMaxLengthCheckInitialIndex)
			{
				//remove all triggers that are too old
				if (_triggers.RemoveAll(x => currentIndex - x.InitialIndex >= x.MaxLengthToCheck) > 0)
					UpdateFirstChars();
			}
		}

		public bool ContainsFirst(char c)
		{
			// _firstChars is sorted ascending, so MaxChar is its last entry and the scan stops at
			// the first larger char.
			if (c <= MaxChar)
			{
				foreach (var f in _firstChars)
				{
					if (c == f)
					{
						return true;
					}
					else if (c < f)
					{
						break;
					}
				}
			}

			return false;
		}

		private void UpdateFirstChars()
		{
			if (_triggers.Count == 0)
			{
				_firstChars = null;
				return;
			}
			_firstChars = new char[_triggers.Count];
			// Holds the smallest InitialIndex + MaxLengthToCheck, e.g. 10 + 5 = 15, so CheckLength
			// does no work before index 15.
			_triggerWithMaxLengthCheckInitialIndex = int.MaxValue;
			for (var i = 0; i < _triggers.Count; i++)
			{
				var t = _triggers[i];
				_firstChars[i] = t.FirstChar;
				if (t.MaxLengthToCheck != null && t.InitialIndex + t.MaxLengthToCheck.Value < _triggerWithMaxLengthCheckInitialIndex)
				{
					_triggerWithMaxLengthCheckInitialIndex = t.InitialIndex + t.MaxLengthToCheck.Value;
				}
			}
			MaxChar = _firstChars[_firstChars.Length - 1];
		}

		public void Reset()
		{
			_wasFirstCharChanged = true;
			UpdateFirstChars();
			foreach (var t in _triggers)
			{
				t.HitLength = 0;
			}
		}
	}
}
