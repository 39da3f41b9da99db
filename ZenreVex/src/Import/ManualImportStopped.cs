using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>Published when a manual import or stats build ends, stopped or completed.</summary>
    public class ManualImportStopped : CompositePresentationEvent<object>
    {
    }
}
