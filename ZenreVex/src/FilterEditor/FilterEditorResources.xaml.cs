/*
 * The filter editor's resource dictionary, whose constructor loads its markup through
 * InitializeComponent.
 */
using System.Windows;

namespace ZenreVex.FilterEditor
{
    public partial class FilterEditorResources : ResourceDictionary
    {
        public FilterEditorResources()
        {
            InitializeComponent();
        }
    }
}
