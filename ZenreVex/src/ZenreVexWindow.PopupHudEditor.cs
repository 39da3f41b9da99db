/*
 * Adds two items to the given menu. Each click opens a new modeless EditorWindow: one around a
 * popup editor view model built with null, the other around a HUD editor view model.
 */
using System.Windows.Controls;
using ZenreVex.PopupHudEditor;

namespace ZenreVex
{
    public partial class ZenreVexWindow
    {
        partial void AddPopupHudEditorItems(Menu menu)
        {
            var popupEditor = new MenuItem { Header = "Popup editor" };
            popupEditor.Click += (s, e) => new EditorWindow(new PopupEditorViewModel(null)).Show();
            menu.Items.Add(popupEditor);

            var hudEditor = new MenuItem { Header = "HUD editor" };
            hudEditor.Click += (s, e) => new EditorWindow(new HudEditorViewModel()).Show();
            menu.Items.Add(hudEditor);
        }
    }
}
