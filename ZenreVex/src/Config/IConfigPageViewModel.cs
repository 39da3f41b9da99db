using System.Windows.Input;

namespace ZenreVex.Config
{
    /// <summary>
    /// A page of the settings window: it shows its settings again (Load), saves the edits to
    /// their file (Save), and shows the defaults until the next save (ResetToDefaultCommand).
    /// </summary>
    public interface IConfigPageViewModel
    {
        void Load();

        void Save();

        ICommand ResetToDefaultCommand { get; }
    }
}
