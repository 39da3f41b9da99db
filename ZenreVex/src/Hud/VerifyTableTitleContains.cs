using System;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A title is complete when it is not blank and holds the given part (any title, when the part
    /// is null).
    /// </summary>
    public class VerifyTableTitleContains : IVerifyTableTitle
    {
        private readonly string _requiredPart;

        public VerifyTableTitleContains(string requiredPart)
        {
            _requiredPart = requiredPart;
        }

        public bool Verify(string title)
        {
            return !string.IsNullOrWhiteSpace(title) && (_requiredPart == null || title.IndexOf(_requiredPart, StringComparison.Ordinal) != -1);
        }
    }
}
