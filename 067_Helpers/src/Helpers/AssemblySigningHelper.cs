/*
 * Checks a file's Authenticode signatures with offline revocation checking and ends the process
 * with exit code 0 when the check fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AuthenticodeExaminer;

namespace Helpers
{
	static class AssemblySigningHelper
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static void EnsureSigned(string filePath)
		{
			if (!IsSigned(filePath)) Environment.Exit(0);
		}
		internal static bool IsSigned(string filePath)
		{
			try
			{
				var inspector = new FileInspector(filePath);
				var checkResult = inspector.Validate(RevocationChecking.Offline);
				var signatures = inspector.GetSignatures();

				// A file with the main file name must validate fully and carry the primary
				// thumbprint, while any other file is matched against the secondary thumbprint.
				if (Path.GetFileName(filePath) == Resources.EncodedStrings.MainFileName())
				{
					if (checkResult != SignatureCheckResult.Valid) return false;
					if (!signatures.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == Resources.EncodedStrings.PrimaryThumbprint())) return false;
				}
				else
				{
					if (checkResult != SignatureCheckResult.Valid && (int)checkResult != -2146762487) return false;
					if (!signatures.Any(s => s.SigningCertificate.Thumbprint.ToUpper() == Resources.EncodedStrings.SecondaryThumbprint())) return false;
				}

				return true;
			}
			catch (Exception)
			{
				// Any exception, such as an unreadable file, counts as unsigned.
				return false;
			}
		}
	}
}
