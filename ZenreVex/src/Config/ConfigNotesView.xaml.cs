using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Config
{
	public partial class ConfigNotesView : UserControl, System.Windows.Markup.IComponentConnector
	{

		#region Variables

		private bool _contentLoaded;

		#endregion

		[GeneratedCode( "PresentationBuildTasks", "4.0.0.0" ), DebuggerNonUserCode, MethodImpl( MethodImplOptions.NoInlining )]
		public void InitializeComponent()
		{
			if( !_contentLoaded )
			{
				_contentLoaded = true;
				Application.LoadComponent( this, new System.Uri( "/ZenreVex;component/config/dataview/notes/confignotesview.xaml", UriKind.Relative ) );
			}
		}

		[DebuggerNonUserCode, GeneratedCode( "PresentationBuildTasks", "4.0.0.0" ), MethodImpl( MethodImplOptions.NoInlining )]
		internal Delegate _CreateDelegate( Type delegateType, string handler )
		{
			return Delegate.CreateDelegate( delegateType, this, handler );
		}

		[EditorBrowsable( EditorBrowsableState.Never ), DebuggerNonUserCode, GeneratedCode( "PresentationBuildTasks", "4.0.0.0" ), MethodImpl( MethodImplOptions.NoInlining )]
		void System.Windows.Markup.IComponentConnector.Connect( int connectionId, object target )
		{
			_contentLoaded = true;
		}
	}
}
