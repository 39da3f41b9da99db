using System;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Marks a property that follows the layout (a rendered size), not the user's edits, so a
    /// check that undo restores an editor's state leaves it out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UndoRedoTestIgnoreAttribute : Attribute
    {
    }
}
