/*
 * Integrity checks end the process with exit code 0 when a file's Authenticode signature or two
 * assemblies' product and version do not match what is expected. Signature checking inspects the
 * file with offline revocation, chooses its rules by file name, and treats any exception as a
 * failed check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AuthenticodeExaminer;
using Messages;

namespace Integrity
{
	internal static class AssemblyIdentityCheck
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[SuppressMessage("Minor Code Smell", "S112:General exceptions should never be thrown", Justification = "Yeah, it's weird, but let it be")]
		internal static void EnsureSameIdentity(System.Reflection.Assembly first, System.Reflection.Assembly second)
		{
			// String comparison treats two nulls as equal, so two assemblies that both lack an
			// attribute pass this test.
			if (first.GetProduct() != second.GetProduct())
			{
				Environment.Exit(0);
			}

			if (first.GetVersion() != second.GetVersion())
			{
				Environment.Exit(0);
			}
		}
	}

	internal static class SignatureCheck
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[SuppressMessage("Minor Code Smell", "S112:General exceptions should never be thrown", Justification = "Yeah, it's weird, but let it be")]
		internal static void EnsureSigned(string path)
		{
			if (!IsSignedCorrectly(path))
			{
				Environment.Exit(0);
			}
		}

		[SuppressMessage("Minor Code Smell", "S127:\"for\" loop stop conditions should be invariant")]
		[SuppressMessage("Minor Code Smell", "S3776:Cognitive Complexity of methods should not be too high")]
		[SuppressMessage("Minor Code Smell", "S138:Functions should not have too many lines of code")]
		internal static bool IsSignedCorrectly(string path)
		{
			try
			{
				FileInspector fileInspector = new FileInspector(path);
				SignatureCheckResult signatureCheckResult = fileInspector.Validate(RevocationChecking.Offline);
				var signatures = fileInspector.GetSignatures();

				// The core library must validate fully and carry the core thumbprint; any other
				// file may also end in an untrusted root but must carry the plugin thumbprint.
				if (Path.GetFileName(path) == MessageStrings.CoreLibraryFileName())
				{
					if (signatureCheckResult != SignatureCheckResult.Valid)
					{
						return false;
					}

					// Certificate thumbprints are upper-cased before comparing, so the expected
					// value matches only if it is upper case too.
					if (!signatures.Any((signature) => signature.SigningCertificate.Thumbprint.ToUpper() == MessageStrings.CoreThumbprint()))
					{
						return false;
					}
				}
				else
				{
					if (signatureCheckResult != SignatureCheckResult.Valid && signatureCheckResult != SignatureCheckResult.UntrustedRoot)
					{
						return false;
					}

					if (!signatures.Any((signature) => signature.SigningCertificate.Thumbprint.ToUpper() == MessageStrings.PluginThumbprint()))
					{
						return false;
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
