/*
 * Lists the element events that can be routed to a command.
 */
namespace Common
{
    public enum EventToCommandEventTypes
    {
        MouseEnter,
        MouseLeftButtonDown,
        MouseLeave,
        LostFocus
    }
}
