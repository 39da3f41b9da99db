/*
 * Declares SessionMetrics, a class with no fields or methods.
 */
namespace ZenreVex.Telemetry {
    public class SessionMetrics {
    }
}
