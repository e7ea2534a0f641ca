/*
 * Integrity checks used by the vendor's static constructor. One compares the product and version
 * attributes of two assemblies, the other checks a file's Authenticode signatures against expected
 * certificate thumbprints. Either check ends the process with exit code 0 when it fails.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using AuthenticodeExaminer;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomMessages;
using EmulatorBasedHelper.CustomRequests;
using MarketReplayVendor;
using MarketReplayVendor.QuotesSaveManager;
using ProtoBuf;
using ResourceStrings;
using TradingEmulator;
using TradingEmulator.Clearing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;

namespace 쒁;

internal static class AssemblyAttributeExtensions
{
	public static string GetProduct(this Assembly assembly)
	{
		return assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
	}

	/// <summary>
	/// Prefers the assembly version attribute and falls back to the file version attribute. It
	/// returns null when neither is present.
	/// </summary>
	public static string GetVersion(this Assembly assembly)
	{
		string result;
		if (!(assembly.GetAttribute<AssemblyVersionAttribute>()?.Version is string text))
		{
			string text2 = assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
			if (text2 == null)
			{
				return null;
			}
			result = text2;
		}
		else
		{
			result = text;
		}
		return result;
	}

	public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute
	{
		// Takes the first attribute of that exact type declared on the assembly, or null if there
		// is none.
		return assembly.GetCustomAttributes(typeof(TAttribute), inherit: false).FirstOrDefault() as TAttribute;
	}
}
internal static class AssemblyIdentityGuard
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal static void EnsureSameProductAndVersion(Assembly first, Assembly second)
	{
		// Plain string comparison is used, so two null values count as equal.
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
internal static class SignatureGuard
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal static void EnsureSigned(string path)
	{
		if (!IsSignatureValid(path))
		{
			Environment.Exit(0);
		}
	}

	/// <summary>
	/// Validation checks certificate revocation online. The file whose name matches one table entry
	/// needs a fully valid result and a certificate with one expected thumbprint. Any other file
	/// may also have an untrusted root but must match a different thumbprint. Any exception counts
	/// as invalid.
	/// </summary>
	internal static bool IsSignatureValid(string path)
	{
		try
		{
			FileInspector fileInspector = new FileInspector(path);
			SignatureCheckResult signatureCheckResult = fileInspector.Validate(RevocationChecking.Online);
			IEnumerable<AuthenticodeSignature> signatures = fileInspector.GetSignatures();
			if (System.IO.Path.GetFileName(path) == StringTable.쒵())
			{
				if (signatureCheckResult != SignatureCheckResult.Valid)
				{
					return false;
				}
				if (!signatures.Any((AuthenticodeSignature x) => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.쓖()))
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
				if (!signatures.Any((AuthenticodeSignature x) => x.SigningCertificate.Thumbprint.ToUpper() == StringTable.쓯()))
				{
					return false;
				}
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}
}
