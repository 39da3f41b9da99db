// Stand-in for Gurock SmartInspect (logging), which no registry serves: the ready-made log owner
// and its main session.
namespace Gurock.SmartInspect
{
    public static class SiAuto
    {
        public static readonly SmartInspect Si = new SmartInspect("Auto");

        public static readonly Session Main = new Session(Si, "Main");
    }
}
