// Stand-in for the code protector's runtime start-up hook (namespace ag), which no registry serves.
// The protected build calls it at start-up to set up the protector's own runtime; the plain build
// has no protector, so the hook has nothing to set up and lets the code run on.
namespace ag
{
    public static class bvp
    {
        public static void SLV0fFIsptsZtjvFft17()
        {
        }
    }
}
