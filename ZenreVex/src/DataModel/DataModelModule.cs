/*
 * Declares a module type whose Initialize method does no work when called.
 */
namespace ZenreVex.DataModel
{
    public class DataModelModule
    {
        public void Initialize()
        {
        }
    }
}
