/*
 * Lets the user pick another database server or database name. It relaunches the application
 * through an external switcher when the target actually changes. The command is disabled while a
 * manual import runs. QuoteArgument turns each connection value into one quoted command-line
 * argument for that switcher.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Config
{
	public class ConfigDatabaseViewModel : ObservableObject
	{
		#region Variables

		private string databaseName;

		private ImportStateProvider importState = Workflow.Get<ImportStateProvider>();

		#endregion

		#region Properties

		public string DatabaseName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => databaseName;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				databaseName = value;
				RaisePropertyChanged("DatabaseName");
			}
		}

		/// <summary>
		/// A new RelayCommand is built on every read of the property. A null dialog result means
		/// the user cancelled. A change of user or password alone, with the same host, port and
		/// name, starts no switch.
		/// </summary>
		public ICommand ChangeDatabaseCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => new RelayCommand(delegate
			{
				DatabaseDialogResult databaseDialogResult = Workflow.Get<IDatabaseDialogService>().ShowDialog(ConfigDbServer.I.ServerConnection, DatabaseTypes.H2N3, DatabaseName, false, true, null);
				if (databaseDialogResult == null)
				{
					return;
				}
				if (databaseDialogResult.DatabaseName != DatabaseName
					|| databaseDialogResult.ServerConnection.Host != ConfigDbServer.I.ServerConnection.Host
					|| databaseDialogResult.ServerConnection.Port != ConfigDbServer.I.ServerConnection.Port)
				{
					// The switcher receives host, port, user, password and database name as five
					// quoted arguments in that order. The app then shuts down, leaving the switch
					// to that process.
					Process.Start("SwitchDatabase.exe", string.Format("{0} {1} {2} {3} {4}", QuoteArgument(databaseDialogResult.ServerConnection.Host), QuoteArgument(databaseDialogResult.ServerConnection.Port), QuoteArgument(databaseDialogResult.ServerConnection.User), QuoteArgument(databaseDialogResult.ServerConnection.Password), QuoteArgument(databaseDialogResult.DatabaseName)));
					ApplicationHelper.ShutDown();
				}
			}, delegate
			{
				return !importState.IsManualImportRunning;
			});
		}

		#endregion

		#region Methods

		/// <summary>
		/// Quotes one value so Windows argument parsing reads it back unchanged. Backslashes before
		/// a quote are doubled and the quote is escaped, so a\"b becomes "a\\\"b". Trailing
		/// backslashes are doubled, so C:\x\ becomes "C:\x\\" and the closing quote stays a quote.
		/// A null value becomes "".
		/// </summary>
		private static string QuoteArgument(object value)
		{
			string text = Convert.ToString(value) ?? string.Empty;
			text = Regex.Replace(text, @"(\\*)""", @"$1$1\""");
			text = Regex.Replace(text, @"(\\+)$", "$1$1");
			return "\"" + text + "\"";
		}

		#endregion
	}
}
