using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Cell content whose font options are set by hand or taken from a font template.
    /// </summary>
    public interface IHasTemplatableFontOptionsViewModel : IHasFontOptionsViewModel
    {
        TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions { get; }
    }
}
