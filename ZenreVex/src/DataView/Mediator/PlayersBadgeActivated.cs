using Microsoft.Practices.Prism.Events;

namespace Common.Mediator
{
    /// <summary>Published when a player earns a badge.</summary>
    public class PlayersBadgeActivated : CompositePresentationEvent<PlayersBadgeEventArgs> { }

    /// <summary>Published when a player loses a badge.</summary>
    public class PlayersBadgeDeactivated : CompositePresentationEvent<PlayersBadgeEventArgs> { }
}
