using System;
using System.Globalization;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// A cursor over one line of text. The Read methods return what they read and move the cursor
	/// past it; Skip, SkipTo, On and the ReadUntil overload with a callback return the reader itself
	/// so reads can be chained.
	/// </summary>
	public class StringReader
	{
		private int _position;

		public StringReader(string str)
		{
			Stroke = str;
		}

		public string Stroke { get; }

		/// <summary>
		/// The character under the cursor, or '\0' past the end.
		/// </summary>
		public char Current => _position >= 0 && _position < Stroke.Length ? Stroke[_position] : '\0';

		private bool IsAtEnd => _position >= Stroke.Length;

		public StringReader Skip(int count)
		{
			_position += count;
			return this;
		}

		public StringReader SkipTo(int index)
		{
			_position = index;
			return this;
		}

		/// <summary>
		/// Calls the action when the text from the cursor on contains str; the cursor stays.
		/// </summary>
		public StringReader On(string str, Action<StringReader> action)
		{
			if (!IsAtEnd && Stroke.IndexOf(str, Math.Max(0, _position), StringComparison.Ordinal) != -1)
				action(this);
			return this;
		}

		/// <summary>
		/// Reads up to (not including) the next occurrence of c, or to the end when there is none, and
		/// leaves the cursor on c.
		/// </summary>
		public string ReadUntil(char c)
		{
			if (IsAtEnd)
				return string.Empty;
			int index = Stroke.IndexOf(c, _position);
			return ReadUntil(index == -1 ? Stroke.Length : index);
		}

		public StringReader ReadUntil(char c, Action<string> action)
		{
			action(ReadUntil(c));
			return this;
		}

		/// <summary>
		/// Reads up to (not including) the given index and leaves the cursor there.
		/// </summary>
		public string ReadUntil(int index)
		{
			if (index < _position || IsAtEnd)
				return string.Empty;
			index = Math.Min(index, Stroke.Length);
			string result = Stroke.Substring(_position, index - _position);
			_position = index;
			return result;
		}

		/// <summary>
		/// Skips spaces, then reads up to the next space.
		/// </summary>
		public string ReadWord()
		{
			while (Current == ' ')
				_position++;
			return ReadUntil(' ');
		}

		/// <summary>
		/// Skips to the first digit and reads an integer; null when no digit follows.
		/// </summary>
		public int? ReadInt()
		{
			while (!IsAtEnd && !char.IsDigit(Current))
				_position++;
			return ReadIntFromCurrent(true);
		}

		/// <summary>
		/// Reads an integer that starts right at the cursor; null when the cursor is not on a digit.
		/// The cursor moves past the number only when moveCursor is set.
		/// </summary>
		public int? ReadIntFromCurrent(bool moveCursor)
		{
			int index = _position;
			long value = 0;
			while (index >= 0 && index < Stroke.Length && char.IsDigit(Stroke[index]) && value <= int.MaxValue)
				value = value * 10 + (Stroke[index++] - '0');

			if (index == _position || value > int.MaxValue)
				return null;
			if (moveCursor)
				_position = index;
			return (int)value;
		}

		/// <summary>
		/// Skips to the first digit (past currency signs and the like) and reads a number with an
		/// optional fraction; group commas ("1,500") are dropped. Returns 0 when no digit follows.
		/// </summary>
		public double ReadDouble()
		{
			while (!IsAtEnd && !char.IsDigit(Current))
				_position++;

			var number = new System.Text.StringBuilder();
			bool hasPoint = false;
			while (!IsAtEnd)
			{
				char c = Current;
				bool nextIsDigit = _position + 1 < Stroke.Length && char.IsDigit(Stroke[_position + 1]);
				if (char.IsDigit(c))
					number.Append(c);
				else if (c == '.' && !hasPoint && nextIsDigit)
				{
					hasPoint = true;
					number.Append(c);
				}
				else if (c != ',' || !nextIsDigit)
					break;
				_position++;
			}

			return number.Length == 0 ? 0 : double.Parse(number.ToString(), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a card written as rank and suit, e.g. "Ah". Returns null, with the cursor unmoved,
		/// when the two characters at the cursor are not a card.
		/// </summary>
		public Card ReadCard()
		{
			if (_position + 1 >= Stroke.Length || Stroke[_position].ToCardRank() == 0 || Stroke[_position + 1].ToCardSuitOrNull() == null)
				return null;

			var card = new Card(Stroke.Substring(_position, 2));
			_position += 2;
			return card;
		}
	}
}
