using Microsoft.Practices.Prism.Events;
using ZenreVex.DataView;

namespace Common.Mediator
{
    /// <summary>Published when a cash session's detail has been rebuilt and its graph loaded.</summary>
    public class CashSessionRefreshed : CompositePresentationEvent<CashSessionViewModel> { }
}
