using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Common.ViewModels
{
    /// <summary>
    /// Asks for the text of a one-off note of the player in the note group, on the hand if one is
    /// given; Enter or OK adds it, Escape or closing drops it.
    /// </summary>
    public class CustomNoteWindow : Window
    {
        private readonly TextBox textBox = new TextBox { AcceptsReturn = false, MinWidth = 240, Margin = new Thickness(0, 0, 0, 8) };

        public CustomNoteWindow(NicknameRoom player, NoteGroup noteGroup, Hand hand, Action onNoteAdded)
        {
            Title = noteGroup.Title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            Topmost = true;

            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 70, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) =>
            {
                Workflow.Get<QuickNotesService>().AddQuickNote(player, noteGroup, textBox.Text, hand);
                Close();
                onNoteAdded?.Invoke();
            };
            var cancel = new Button { IsCancel = true, Width = 0, Height = 0 };
            cancel.Click += (s, e) => Close();

            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(textBox);
            panel.Children.Add(ok);
            panel.Children.Add(cancel);
            Content = panel;
            Loaded += (s, e) => textBox.Focus();
        }
    }
}
