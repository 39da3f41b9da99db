using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Registers the editors' services: the filter editor that other parts open filters in, the
    /// badge editor that badge cells open their badge in, and the mass clone dialog.
    /// </summary>
    public class EditorModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<IMultiEntityEditorService<Filter>>(new FilterEditorSevice());
            Workflow.RegisterInstance<IMultiEntityEditorService<Badge>>(new BadgeEditorService());
            Workflow.RegisterInstance<IMassCloneDialogService>(new MassCloneDialogService());
        }
    }
}
