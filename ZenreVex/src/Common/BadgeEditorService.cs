using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Badges are edited in the badges tab of the settings window, opened on the badge.
    /// </summary>
    public class BadgeEditorService : IMultiEntityEditorService<Badge>
    {
        public void ShowEditor(Badge entity) => ShowEditorDialog(entity);

        public Badge ShowEditorDialog(Badge entityToEdit)
        {
            var window = new ConfigWindow();
            window.ShowBadge(entityToEdit.Id);
            return window.ShowDialog() == true ? entityToEdit.Id.GetEntity<Badge>() : null;
        }
    }
}
