using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>A HUD menu was dragged; the same menus on the other tables follow.</summary>
    public class HudMenuMoved : CompositePresentationEvent<HudMenuMovedEventArgs>
    {
    }

    /// <summary>A showdown board panel was dragged; the same panels on the other tables follow.</summary>
    public class ShowdownBoardViewMoved : CompositePresentationEvent<ShowdownBoardViewMovedEventArgs>
    {
    }

    /// <summary>A showdown seat panel was dragged; the same panels on the other tables follow.</summary>
    public class ShowdownSeatViewMoved : CompositePresentationEvent<ShowdownSeatViewMovedEventArgs>
    {
    }

    /// <summary>A player's stats panel was dragged in a HUD; the same panels on the other tables follow.</summary>
    public class StatPageItemMovedInHud : CompositePresentationEvent<StatPageItemMovedInHudEventArgs>
    {
    }
}
