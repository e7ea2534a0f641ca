namespace TradingSimulatorVendor;

using System.Reflection;
using Integrated;

/// <summary>
/// The integrity check of the connection: the platform's core and this vendor must both be signed
/// by the maker and belong to the same release; otherwise the process ends.
/// </summary>
internal static class SignCheck
{
	internal static void CheckEnvironment(Assembly core, Assembly own)
	{
		SignatureValidation.EnsureValidSignature(core.Location);
		SignatureValidation.EnsureValidSignature(own.Location);
		AssemblyIdentityCheck.EnsureSameIdentity(core, own);
	}
}
