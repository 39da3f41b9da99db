using System.Runtime.CompilerServices;

namespace Stubs
{
	internal class RuntimeStub
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RuntimeStub()
		{
			// Each construction runs the shared startup hook before anything else.
			ag.bvp.SLV0fFIsptsZtjvFft17();
		}

		internal static bool AlwaysTrue()
		{
			return true;
		}

		internal static bool AlwaysFalse()
		{
			return false;
		}
	}
}
