/*
 * Drives RootFolder with a stub tree item and a stub observer. Items are placed in the root and in
 * one subfolder, selected with simulated clicks, then cut, deleted and grouped into new folders.
 * The folder contents are checked after each undo and redo. Entity records that the tree called
 * OnDeleted, and Observer collects every folder the tree reports as created. Names lists a
 * folder's direct items by their searchable text, which is how the layouts are compared.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Tests.Config
{
    /// <summary>
    /// The folder tree of the entity lists: selection by click, Ctrl and Shift, cut, delete and
    /// new folder, each undone and redone by the tree's undo manager.
    /// </summary>
    public class RootFolderTests
    {
        /// <summary>
        /// A minimal tree item whose name is its searchable text. IsDeleted turns true only when
        /// the tree calls OnDeleted.
        /// </summary>
        private sealed class Entity : ITreeItem
        {
            public Entity(string name)
            {
                SearchableText = name;
            }

            public string SearchableText { get; }

            public bool HitsSearchCriteria { get; set; }

            public int SearchPriority { get; set; }

            public FolderTreeItem ParentFolder { get; set; }

            public bool IsSelected { get; set; }

            public bool IsDeleted;

            public void OnDeleted()
            {
                IsDeleted = true;
            }
        }

        /// <summary>
        /// Collects the folders the tree reports as created, in the order they were reported.
        /// </summary>
        private sealed class Observer : ITreeObserver
        {
            public readonly List<FolderTreeItem> Created = new List<FolderTreeItem>();

            public void OnFolderCreated(FolderTreeItem newFolder)
            {
                Created.Add(newFolder);
            }
        }

        /// <summary>
        /// Sends one selection event with the item as its source and the modifier flags, as a mouse
        /// click would.
        /// </summary>
        private static void Click(RootFolder root, ITreeItem item, bool control = false, bool shift = false)
        {
            root.OnSelectionInitiated(new SelectionInitiatedArgs { Source = item, IsControlPressed = control, IsShiftPressed = shift });
        }

        private static string Names(FolderTreeItem folder)
        {
            return string.Join(",", folder.Items.Select(x => x.SearchableText));
        }

        [Fact]
        public void SelectionIsCutDeletedAndFoldersCreatedWithUndoAndRedo()
        {
            var observer = new Observer();
            var root = new RootFolder("Filters", observer) { SearchBox = new SearchBoxViewModel(null) };
            root.SelectedItemChanged += x => { };
            // The folder is expanded, so its children count as visible for Shift ranges and for
            // GetAllVisibileSelection.
            var preflop = new FolderTreeItem("Preflop", root, root.UndoRedoManager, observer) { IsExpanded = true };
            Entity threeBet = new Entity("3bet"), open = new Entity("Open"), limp = new Entity("Limp"), cbet = new Entity("Cbet");
            // Items are added in the order Limp, Cbet, Preflop, and Names reads them back in that
            // stored order.
            root.AddItem(limp, false);
            root.AddItem(cbet, false);
            root.AddItem(preflop, false);
            preflop.AddItem(open, false);
            preflop.AddItem(threeBet, false);

            // Shown as Preflop, 3bet, Open, Cbet, Limp: Shift selects from the clicked item to
            // the other, Ctrl takes one out again.
            Click(root, open);
            Click(root, limp, shift: true);
            Click(root, cbet, control: true);
            // Shift from Open to Limp selects Open, Cbet and Limp. Ctrl on Cbet then takes it out,
            // leaving Open and Limp.
            Assert.Equal(new ITreeItem[] { open, limp }, root.GetAllVisibileSelection());

            Assert.True(root.CutSelectionCommand.CanExecute(null));
            root.CutSelectionCommand.Execute(null);
            // The cut selection is in the buffer as a list, in the same order as the visible
            // selection.
            Assert.Equal(new ITreeItem[] { open, limp }, Buffer.GetData<List<ITreeItem>>());

            root.DeleteSelectionCommand.Execute(null);
            Assert.True(open.IsDeleted && limp.IsDeleted);
            // Each deleted item leaves its own folder: Preflop keeps only 3bet, and the root keeps
            // Cbet and Preflop.
            Assert.Equal(("3bet", "Cbet,Preflop"), (Names(preflop), Names(root)));
            // One undo puts both back where they were.
            root.UndoCommand.Execute(null);
            // The restored items return to their earlier positions, so the layout equals the
            // original one.
            Assert.Equal(("Open,3bet", "Limp,Cbet,Preflop"), (Names(preflop), Names(root)));
            root.RedoCommand.Execute(null);
            Assert.Equal(("3bet", "Cbet,Preflop"), (Names(preflop), Names(root)));

            // A new folder goes into the folder of the selected item, named apart from its sisters.
            Click(root, threeBet);
            // With 3bet selected, both new folders go into Preflop. The second one gets the suffix
            // "(2)" because "new folder" is already taken there.
            root.CreateFolderCommand.Execute(null);
            root.CreateFolderCommand.Execute(null);
            Assert.Equal("3bet,new folder,new folder (2)", Names(preflop));
            // The observer received both folders in creation order, which matches the order of
            // Preflop's child folders.
            Assert.Equal(preflop.GetChildFolders(), observer.Created);
            // The newest folder is left in edit mode.
            Assert.True(observer.Created[1].IsInEditMode);
            // One undo removes only the folder created last.
            root.UndoCommand.Execute(null);
            Assert.Equal("3bet,new folder", Names(preflop));
            root.RedoCommand.Execute(null);
            Assert.Equal("3bet,new folder,new folder (2)", Names(preflop));
        }
    }
}
