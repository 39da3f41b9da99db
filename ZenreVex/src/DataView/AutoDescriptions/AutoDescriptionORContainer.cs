/*
 * An expander that asks its parent window to pin itself when it is expanded, but only once it is
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.AutoDescriptions
{
    public class AutoDescriptionORContainer : Expander
    {
        protected override void OnExpanded()
        {
            base.OnExpanded();

            // A container created already expanded, as PackIntoAutoDescriptionORContainer with
            // isExpanded true does, gets here before loading and skips pinning.
            if (!IsLoaded)
            {
                return;
            }

            Window parentWindow = this.FindParentWindow();
            if (parentWindow == null)
            {
                return;
            }

            parentWindow.PinIfPinable();
        }
    }
}
