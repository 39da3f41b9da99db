using System;
using System.Runtime.CompilerServices;

namespace Metadata
{
	internal class TokenResolver
	{
		internal static ModuleHandle moduleHandle;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			return TokenResolver.moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle GetFieldHandle(int token)
		{
			return TokenResolver.moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TokenResolver()
		{
			ag.bvp.SLV0fFIsptsZtjvFft17();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static TokenResolver()
		{
			// Runs before moduleHandle is assigned, so the hook cannot resolve tokens here.
			ag.bvp.SLV0fFIsptsZtjvFft17();
			// Module 0 is the manifest module, so tokens passed to the resolvers must come from
			// this assembly's own metadata.
			TokenResolver.moduleHandle = typeof(TokenResolver).Assembly.GetModules()[0].ModuleHandle;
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
