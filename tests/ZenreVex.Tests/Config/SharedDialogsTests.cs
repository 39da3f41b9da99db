using System.Collections.Generic;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Common.SearchDialog;

namespace ZenreVex.Tests.Config
{
    /// <summary>
    /// The logic under the shared dialogs: search hits, the alignment grid, the colour picker.
    /// </summary>
    public class SharedDialogsTests
    {
        [Fact]
        public void WordByWordSearchRanksPrefixThenSubstringThenAllWords()
        {
            var policy = new SearchHitPolicyWordByWord();

            Assert.Equal(0, policy.GetHitSearchedTextPriority("Fold to 3bet", "fold"));
            Assert.Equal(1, policy.GetHitSearchedTextPriority("Fold to 3bet", "3bet"));
            Assert.Equal(2, policy.GetHitSearchedTextPriority("Fold to 3bet", "3bet  fold"));
            Assert.Equal(int.MaxValue, policy.GetHitSearchedTextPriority("Fold to 3bet", "fold 4bet"));
            // The words are split again for a new searched text.
            Assert.Equal(2, policy.GetHitSearchedTextPriority("Limp and call", "call limp"));
            Assert.Equal(int.MaxValue, policy.GetHitSearchedTextPriority("  ", "call"));
        }

        /// <summary>
        /// The alignment of the grid or of its event as text. WPF's alignment enums are read at
        /// run time (the test host has stand-ins for them, not the assembly the program names).
        /// </summary>
        private static string Of(dynamic alignment) => $"{alignment.VerticalAlignment} {alignment.HorizontalAlignment}";

        [Fact]
        public void AlignmentGridReportsTheChosenCellAfterItsPreview()
        {
            var grid = new AlignmentDialogViewModel { IsTopLeft = true };
            Assert.Equal("Top Left", Of(grid));

            var events = new List<string>();
            grid.PreviewAlignmentChanged += (s, e) => events.Add($"preview {Of(e)} (was {Of(s)})");
            grid.AlignmentChanged += (s, e) => events.Add($"changed {Of(e)}");

            // As the grid's radio buttons do: the old cell goes off (no cell: nothing is raised),
            // then the new one on.
            grid.IsTopLeft = false;
            grid.IsBottomRight = true;
            Assert.Equal(new[] { "preview Bottom Right (was Top Left)", "changed Bottom Right" }, events);
            Assert.Equal("Bottom Right", Of(grid));

            // Showing an alignment outside the grid clears every cell and raises nothing.
            System.Type vertical = typeof(AlignmentDialogViewModel).GetProperty("VerticalAlignment").PropertyType;
            System.Type horizontal = typeof(AlignmentDialogViewModel).GetProperty("HorizontalAlignment").PropertyType;
            ((dynamic)grid).Align((dynamic)System.Enum.Parse(vertical, "Stretch"), (dynamic)System.Enum.Parse(horizontal, "Center"));
            Assert.False(grid.IsBottomRight || grid.IsCenterCenter);
            Assert.Equal(2, events.Count);
        }

        [Fact]
        public void ColourDialogAnnouncesOnlyANewColour()
        {
            var dialog = new ColorDialogViewModel("Red");
            var announced = new List<string>();
            dialog.SelectedColorChanged += (s, e) => announced.Add(e.Value);

            dialog.SelectedColor = "Red";
            dialog.SelectedColor = "#FF00FF00";
            dialog.SelectedColor = "#FF00FF00";

            Assert.Equal(new[] { "#FF00FF00" }, announced);
            Assert.Equal("#FF00FF00", dialog.GetModel());
        }
    }
}
