/*
 * Lays out a stats page: GetRootView creates a StatsPagePanel, and AddChild appends each child
 * view to that panel's children.
 */
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

using Common;
using ZenreVex.Hud;

namespace ZenreVex.DataView
{
	public class StatPageViewLogical : FrameworkElementLogical
	{
		private static PreflopChartsDetectionManager pcdm = Workflow.Get<PreflopChartsDetectionManager>();

		#region properties

		public string Header;

		#endregion

		#region logical class methods

		public override FrameworkElement GetRootView()
		{
			return new StatsPagePanel();
		}

		/// <summary>
		/// rootView is expected to be the StatsPagePanel that GetRootView returned.
		/// </summary>
		public override void AddChild(FrameworkElement rootView, FrameworkElement child)
		{
			(rootView as StatsPagePanel).Children.Add(child);
		}

		#endregion
	}
}
