namespace Common
{
    /// <summary>
    /// Languages of the program's text. Saved in the settings by value, so the numbers must stay.
    /// </summary>
    public enum LanguageEnum
    {
        En = 0,
        Ru = 1
    }
}
