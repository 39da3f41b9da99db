namespace ZenreVex.Common.SearchDialog
{
    /// <summary>
    /// How well a text matches the searched text: 0 is the best hit, larger numbers are weaker
    /// hits, int.MaxValue is no hit.
    /// </summary>
    public interface ISearchHitPolicy
    {
        int GetHitSearchedTextPriority(string text, string searchedText);
    }
}
