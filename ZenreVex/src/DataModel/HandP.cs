/*
 * Declares HandP as a public class with no members, so its instances hold no data.
 */
namespace ZenreVex.DataModel
{
    public class HandP
    {
        
    }
}
