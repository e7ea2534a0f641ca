/*
 * Checks a file's Authenticode signature and signing certificate; EnsureSigned ends the process
 * with exit code 0 when the check fails.
 */
using System;
using System.Linq;
using AuthenticodeExaminer;
using Resources;

namespace Integrity;

internal static class SignatureVerifier
{
	private const SignatureCheckResult UntrustedRoot = (SignatureCheckResult)unchecked((int)0x800B0109);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	internal static void EnsureSigned(string path)
	{
		if (!IsSigned(path))
		{
			Environment.Exit(0);
		}
	}

	internal static bool IsSigned(string path)
	{
		try
		{
			FileInspector inspector = new FileInspector(path);
			// Revocation is checked offline only.
			SignatureCheckResult result = inspector.Validate(RevocationChecking.Offline);
			var signatures = inspector.GetSignatures();
			// The file named by SignedPlatformFileName needs a Valid result and the
			// PlatformThumbprint signer. Any other file also passes with an UntrustedRoot result,
			// but needs the PublisherThumbprint signer.
			if (System.IO.Path.GetFileName(path) == StringTable.SignedPlatformFileName())
			{
				if (result != SignatureCheckResult.Valid)
				{
					return false;
				}
				// Thumbprints are upper-cased before comparison, and one matching signature is
				// enough.
				if (!signatures.Any((AuthenticodeSignature signature) => signature.SigningCertificate.Thumbprint.ToUpper() == StringTable.PlatformThumbprint()))
				{
					return false;
				}
			}
			else
			{
				if (result != SignatureCheckResult.Valid && result != UntrustedRoot)
				{
					return false;
				}
				if (!signatures.Any((AuthenticodeSignature signature) => signature.SigningCertificate.Thumbprint.ToUpper() == StringTable.PublisherThumbprint()))
				{
					return false;
				}
			}
			return true;
		}
		catch (Exception)
		{
			// An unreadable file or any other exception counts as unsigned.
			return false;
		}
	}
}
