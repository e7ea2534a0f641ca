namespace ChartPanel.Security;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using AuthenticodeExaminer;

internal static class FileSignatureValidator
{
	private const Int32 CertUntrustedRoot = unchecked((Int32)0x800B0109);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal static void Validate(String path)
	{
		if (!IsValid(path)) Environment.Exit(0);
	}

	internal static Boolean IsValid(String path)
	{
		try
		{
			FileInspector inspector = new(path);
			SignatureCheckResult result = inspector.Validate(RevocationChecking.Offline);
			IEnumerable<AuthenticodeSignature> signatures = inspector.GetSignatures();

			// One specific file name demands a fully valid signature, while other files also
			// accept an untrusted root and must match a different thumbprint.
			if (Path.GetFileName(path) == a.bj.쒵())
			{
				if (result != SignatureCheckResult.Valid) return false;

				// Thumbprints are upper-cased so the comparison ignores case.
				if (!signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == a.bj.쒁쒳())) return false;
			}
			else
			{
				if (result != SignatureCheckResult.Valid && (Int32)result != CertUntrustedRoot) return false;

				if (!signatures.Any(signature => signature.SigningCertificate.Thumbprint.ToUpper() == a.bj.쒁쒴())) return false;
			}

			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
