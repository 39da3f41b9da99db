using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Диалог с кнопками Ок и Cancel.
    /// </summary>
    public class OkCancelDialogView : DialogView
    {
    }
}
