/*
 * Wraps one FiltersMaintainaceViewModel in a bindable property; every assignment, even of the same
 * instance, raises a change notification so bound views rebind to it.
 */
using Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
	public class ConfigMaintainanceViewModel : ObservableObject
	{

		#region Variables

		private FiltersMaintainaceViewModel _filtersMaintainance;

		#endregion

		#region Properties

		public FiltersMaintainaceViewModel FiltersMaintainance
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get => _filtersMaintainance;
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
				_filtersMaintainance = value;
				RaisePropertyChanged( nameof(FiltersMaintainance) );
			}
		}
		#endregion
	}
}
