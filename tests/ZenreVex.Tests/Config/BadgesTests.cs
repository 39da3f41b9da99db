/*
 * Drives the badges settings tab end to end in a temporary working directory, with a badge
 * repository registered for the test. After each Save it checks what a freshly created repository
 * reads back.
 */
using System.Linq;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Tests.Core;

namespace ZenreVex.Tests.Config
{
    /// <summary>
    /// The badges tab: a badge added and edited through its BadgeViewModel, saved through the
    /// badge repository and loaded back; removed, it is deleted.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class BadgesTests
    {
        [Fact]
        public void BadgeEditedInTheBadgesTabIsSavedAndLoadedBack()
        {
            // Both scopes are disposed in reverse order when the block ends.
            using (new ConfigWorkDir())
            using (new CoreHands.Registrations().Add(new Repository<Badge>()))
            {
                var tab = new ConfigBadgesViewModel();
                tab.AddNewItemCommand.Execute(null);
                // A new tab starts with no badges, so Single finds the one just added and throws
                // if there is any other.
                BadgeViewModel badge = tab.Items.Single();
                badge.Name = "Fish";
                badge.Text = "F";
                badge.Expression.Value = "cases(1) > 0";
                badge.Background = "Red";
                badge.FontOptions.IsBold = true;
                badge.Border.BorderBrush = "Yellow";
                tab.Save();

                Badge saved = new Repository<Badge>().ListObjects.Single();
                // IsText is never set above, yet the saved badge is expected to have it true.
                Assert.Equal(("Fish", "F", true, "cases(1) > 0", "Red"), (saved.Name, saved.Text, saved.IsText, saved.StatisticalExpression.Value, saved.Background));
                Assert.Equal((true, "Yellow"), (saved.FontOptions.IsBold, saved.Border.BorderBrush));

                // RemoveItemCommand takes the view model as its parameter; the removal reaches the
                // repository only with the next Save.
                tab.RemoveItemCommand.Execute(badge);
                tab.Save();
                Assert.Empty(new Repository<Badge>().ListObjects);
            }
        }
    }
}
