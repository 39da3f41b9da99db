
/*
 * Declares a static class with no members, so nothing here is callable.
 */
namespace ZenreVex.ExtensionMethods
{
    public static class Enum_ExtensionMethods
    {
      
    }
}
