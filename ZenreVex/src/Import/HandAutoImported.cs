using Microsoft.Practices.Prism.Events;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>Published for each hand the auto import stored and built stats of.</summary>
    public class HandAutoImported : CompositePresentationEvent<Hand>
    {
    }
}
