/*
 * Builds the auto import settings view from its markup.
 */
namespace ZenreVex.Config
{
    public partial class ConfigAutoImportView
    {
        public ConfigAutoImportView()
        {
            InitializeComponent();
        }
    }
}
