/*
 * Checks assemblies before the Heiken Ashi processor runs. SignatureCheck validates a file's
 * Authenticode signature and signer thumbprint, and AssemblyIdentityCheck compares the product and
 * version attributes of two assemblies. On failure, either check ends the process with exit code 0
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using AppStrings;

namespace Integrity
{
	internal static class AssemblyAttributeExtensions
	{
		public static string GetProduct(this Assembly assembly)
		{
			return assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
		}

		public static string GetVersion(this Assembly assembly)
		{
			// Falls back to the file version attribute when no AssemblyVersionAttribute is found,
			// and returns null if neither is present.
			return assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
		}

		public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute
		{
			return assembly.GetCustomAttributes(typeof(TAttribute), inherit: false).FirstOrDefault() as TAttribute;
		}
	}

	internal static class AssemblyIdentityCheck
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static void EnsureMatching(Assembly platform, Assembly plugin)
		{
			// The strings compare by value, so if both assemblies lack an attribute, both sides
			// are null and the check passes.
			if (platform.GetProduct() != plugin.GetProduct() || platform.GetVersion() != plugin.GetVersion())
			{
				Environment.Exit(0);
			}
		}
	}

	internal static class SignatureCheck
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static void EnsureSigned(string path)
		{
			if (!path.IsValidSignature())
			{
				Environment.Exit(0);
			}
		}

		internal static bool IsValidSignature(this string path)
		{
			try
			{
				AuthenticodeExaminer.FileInspector fileInspector = new AuthenticodeExaminer.FileInspector(path);
				// Revocation is checked offline only.
				AuthenticodeExaminer.SignatureCheckResult signatureCheckResult = fileInspector.Validate(AuthenticodeExaminer.RevocationChecking.Offline);
				IEnumerable<AuthenticodeExaminer.AuthenticodeSignature> signatures = fileInspector.GetSignatures();
				// The file whose name matches slot 0 must validate fully and carry the primary
				// thumbprint. Any other file may also have an untrusted root, but it must carry
				// the secondary thumbprint.
				if (Path.GetFileName(path) == StringResources.GetStrictFileName())
				{
					if (signatureCheckResult != AuthenticodeExaminer.SignatureCheckResult.Valid)
					{
						return false;
					}
					// Certificate thumbprints are upper-cased before comparison, so the stored
					// value matches only if it is upper case.
					if (!signatures.Any((AuthenticodeExaminer.AuthenticodeSignature signature) => signature.SigningCertificate.Thumbprint.ToUpper() == StringResources.GetPrimaryThumbprint()))
					{
						return false;
					}
				}
				else
				{
					if (signatureCheckResult != AuthenticodeExaminer.SignatureCheckResult.Valid && signatureCheckResult != AuthenticodeExaminer.SignatureCheckResult.UntrustedRoot)
					{
						return false;
					}
					if (!signatures.Any((AuthenticodeExaminer.AuthenticodeSignature signature) => signature.SigningCertificate.Thumbprint.ToUpper() == StringResources.GetSecondaryThumbprint()))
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
