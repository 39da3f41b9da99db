using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>Published when a manual import starts.</summary>
    public class ManualImportStarted : CompositePresentationEvent<object>
    {
    }
}
