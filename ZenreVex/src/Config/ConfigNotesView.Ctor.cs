/*
 * Builds the notes settings view from its markup.
 */
namespace ZenreVex.Config
{
    public partial class ConfigNotesView
    {
        public ConfigNotesView()
        {
            InitializeComponent();
        }
    }
}
