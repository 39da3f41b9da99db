// Stand-in for Gurock SmartInspect (logging), which no registry serves: the log levels.
namespace Gurock.SmartInspect
{
    public enum Level
    {
        Debug,
        Verbose,
        Message,
        Warning,
        Error,
        Fatal,
        Control
    }
}
