using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Helpers
{
	/// <summary>
	/// Reading of what the rooms' tournament summaries and hand histories write alike: dates and
	/// currencies.
	/// </summary>
	internal static class SummaryTextHelper
	{
		private static readonly Regex DateRegex = new Regex(@"(\d{4})[/-](\d{1,2})[/-](\d{1,2})[ T]+(\d{1,2}):(\d{2}):(\d{2})");

		/// <summary>
		/// The first date and time written as "2020/01/31 20:05:00" (or with dashes) in the text.
		/// </summary>
		public static DateTime? ReadDate(string text)
		{
			Match m = DateRegex.Match(text ?? string.Empty);
			if (!m.Success)
				return null;

			int Part(int i) => int.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
			return new DateTime(Part(1), Part(2), Part(3), Part(4), Part(5), Part(6));
		}

		/// <summary>
		/// The currency of an amount from its code (USD, EUR...) or sign; null when neither is there.
		/// </summary>
		public static Currencies? ReadCurrency(string text)
		{
			Match code = Regex.Match(text, @"\b(USD|EUR|GBP)\b");
			if (code.Success)
				return (Currencies)Enum.Parse(typeof(Currencies), code.Value);
			if (text.Contains("€"))
				return Currencies.EUR;
			if (text.Contains("£"))
				return Currencies.GBP;
			if (text.Contains("$"))
				return Currencies.USD;
			return null;
		}
	}
}
