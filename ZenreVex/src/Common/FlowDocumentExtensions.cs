/*
 * Decides whether a rich-text document holds visible content by scanning only its paragraphs;
 * other block types are ignored, and a document with no paragraphs counts as empty.
 */
using System.Linq;
using System.Windows.Documents;

namespace ZenreVex.Common
{
    public static class FlowDocumentExtensions
    {
        public static bool IsEmpty(this FlowDocument doc, int maxSymbolsToBeEmpty = 2)
        {
            foreach (Paragraph block in doc.Blocks.OfType<Paragraph>())
            {
                // An embedded UI element counts as content even without text, as does any run
                // containing non-whitespace characters.
                if (block.Inlines.OfType<InlineUIContainer>().Any())
                    return false;

                if (block.Inlines.OfType<Run>().Any(x => !string.IsNullOrWhiteSpace(x.Text)))
                    return false;
            }

            return true;
        }
    }
}
