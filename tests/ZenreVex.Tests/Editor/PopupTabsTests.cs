using System.Linq;
using Common;
using Xunit;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Tests.Editor
{
    /// <summary>
    /// A popup's tabs are added, removed and pasted with an undo history of their own, and
    /// their placement is saved.
    /// </summary>
    public class PopupTabsTests
    {
        [Fact]
        public void TabsAreAddedRemovedPastedAndUndone()
        {
            var popup = new PopupViewModel(new Popup(new StatPage { Name = "Main" }), null);
            Assert.Equal("Main", popup.SelectedStatPage.Title);

            popup.AddNewTabCommand.Execute(null);
            Assert.Equal(new[] { "Main", "New tab" }, popup.StatPages.Select(x => x.Title));
            Assert.Equal("New tab", popup.SelectedStatPage.Title);
            Assert.False(popup.StatPages[0].IsSelected);

            popup.RemoveTabCommand.Execute(popup.StatPages[0]);
            Assert.Equal("New tab", popup.SelectedStatPage.Title);
            popup.TabsUndoCommand.Execute(null);
            Assert.Equal(2, popup.StatPages.Count);
            popup.TabsUndoCommand.Execute(null);
            Assert.Equal("Main", popup.StatPages.Single().Title);
            popup.TabsRedoCommand.Execute(null);
            Assert.Equal(2, popup.StatPages.Count);

            popup.StatPages[0].CopyCommand.Execute(null);
            Assert.True(popup.PasteCommand.CanExecute(popup.StatPages[1]));
            popup.PasteCommand.Execute(popup.StatPages[1]);
            Assert.Equal(new[] { "Main", "Main", "New tab" }, popup.StatPages.Select(x => x.Title));
            Assert.NotSame(popup.StatPages[0].Model, popup.StatPages[1].Model);
        }

        [Fact]
        public void PlacementOfTheTabsIsSavedAndLoadedBack()
        {
            var popup = new PopupViewModel(new Popup(new StatPage { Name = "Main" }), null);
            popup.SwitchTabsPlacementCommand.Execute(PopupTabsPlacement.LeftTop);
            Assert.True(popup.IsTabsVertical);
            popup.IsTabsBottom = true;
            Assert.False(popup.IsTabsVertical);
            Popup saved = popup.GetModel(new Popup());
            Assert.Equal(PopupTabsPlacement.BottomLeft, saved.TabsPlacement);
            Assert.Equal("Main", saved.StatPages.Single().Name);

            var loaded = new PopupViewModel(saved, null);
            Assert.True(loaded.IsTabsBottom);
            popup.IsTabsBottom = false;
            Assert.Equal(PopupTabsPlacement.TopLeft, popup.TabsPlacement);
        }
    }
}
