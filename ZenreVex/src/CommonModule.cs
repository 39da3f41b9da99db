using Common;

namespace ZenreVex
{
    /// <summary>
    /// Registers the services of the user interface that every part of the program asks
    /// Workflow for; it runs first, before the loading of the database.
    /// </summary>
    public class CommonModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<IMessageDialogService>(new MessageDialogService());
            Workflow.RegisterInstance<IFileDialogs>(new FileDialogs());
        }
    }
}
