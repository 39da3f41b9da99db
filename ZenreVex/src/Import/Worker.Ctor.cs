/*
 * Gives every worker its own LockObject when it is constructed.
 */
namespace ZenreVex.Import
{
    public abstract partial class Worker
    {
        protected Worker()
        {
            LockObject = new object();
        }
    }
}
