/*
 * Carries two boolean choices, Overwrite and JustCopy, which stay false until a caller sets them.
 */
#pragma warning disable 1591

namespace ZenreVex.PopupHudEditor
{
    public class OverwriteFiltersDialogResult
    {
        public bool Overwrite;

        public bool JustCopy;

        public OverwriteFiltersDialogResult()
        {
        }
    }
}
