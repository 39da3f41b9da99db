// Test-only stand-in for WPF's text inlines, which entity descriptions name in their signatures.
namespace System.Windows.Documents
{
    public abstract class Inline
    {
    }

    public class Run : Inline
    {
        public Run()
        {
        }

        public Run(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class LineBreak : Inline
    {
    }
}
