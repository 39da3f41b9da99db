/*
 * Builds the view logic of one badge around its model.
 */
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class BadgeViewLogical
    {
        public BadgeViewLogical(Badge badge)
        {
            this.badge = badge;
        }
    }
}
