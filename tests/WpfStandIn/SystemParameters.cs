// Test-only stand-in for WPF's System.Windows.SystemParameters: the test host has no screen and
// no WPF runtime, so it reports a fixed screen size.
namespace System.Windows
{
    public static class SystemParameters
    {
        public static double PrimaryScreenWidth => 1920;

        public static double PrimaryScreenHeight => 1080;
    }
}
