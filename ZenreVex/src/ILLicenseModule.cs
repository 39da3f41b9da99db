using System.Runtime.CompilerServices;

internal class ILLicenseModule
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public ILLicenseModule()
	{
		// Constructing this class always runs the shared startup hook first.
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
