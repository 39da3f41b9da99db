/*
 * Lazily fetches one IRegHelper from Workflow and caches it in a static field.
 */
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Database
{
	public class RegHelperProvider
	{
		private static IRegHelper _regHelper;

		/// <summary>
		/// If Workflow.Get returns null, nothing is cached, so the next access asks again.
		/// </summary>
		public static IRegHelper Current => _regHelper ?? (_regHelper = Workflow.Get<IRegHelper>());

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegHelperProvider()
		{
		}
	}
}
