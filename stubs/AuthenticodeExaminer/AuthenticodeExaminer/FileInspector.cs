// Replacement for the AuthenticodeExaminer package: reads and checks the Authenticode signatures of a PE file
// (the optional header's certificate table, its WIN_CERTIFICATE entries, their PKCS#7 SignedData).
using System;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Reflection.PortableExecutable;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace AuthenticodeExaminer
{
    public sealed class FileInspector
    {
        private const ushort PkcsSignedData = 0x0002;
        private const string SpcIndirectDataContent = "1.3.6.1.4.1.311.2.1.4";
        private const string CodeSigning = "1.3.6.1.5.5.7.3.3";

        private readonly string path;

        /// <summary>Nothing is read until the signatures are asked for; a missing or malformed file throws then.</summary>
        public FileInspector(string path)
        {
            this.path = path;
        }

        public IEnumerable<AuthenticodeSignature> GetSignatures() => this.Read(out _, out _).Select(cms => new AuthenticodeSignature(cms)).ToList();

        /// <summary>
        /// Checks the first signature: its PKCS#7 signature, the file's digest against the one it signs,
        /// and the signing certificate's chain (for code signing, at the current time).
        /// </summary>
        public SignatureCheckResult Validate(RevocationChecking revocationChecking)
        {
            var signatures = this.Read(out byte[] file, out (int Start, int End)[] excluded);
            if (signatures.Count == 0)
                return SignatureCheckResult.NoSignature;

            var cms = signatures[0];
            var signer = cms.SignerInfos[0];
            try
            {
                signer.CheckSignature(true);
            }
            catch (CryptographicException)
            {
                return SignatureCheckResult.BadDigest;
            }

            if (cms.ContentInfo.ContentType.Value != SpcIndirectDataContent || !DigestMatches(cms.ContentInfo.Content, file, excluded))
                return SignatureCheckResult.BadDigest;

            using var chain = new X509Chain();
            chain.ChainPolicy.ApplicationPolicy.Add(new Oid(CodeSigning));
            chain.ChainPolicy.ExtraStore.AddRange(cms.Certificates);
            chain.ChainPolicy.RevocationMode = revocationChecking == RevocationChecking.Online ? X509RevocationMode.Online : X509RevocationMode.Offline;
            var ignored = X509ChainStatusFlags.NoError;
            if (revocationChecking == RevocationChecking.Offline)
            {
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreEndRevocationUnknown | X509VerificationFlags.IgnoreCertificateAuthorityRevocationUnknown | X509VerificationFlags.IgnoreRootRevocationUnknown;
                ignored = X509ChainStatusFlags.RevocationStatusUnknown | X509ChainStatusFlags.OfflineRevocation;
            }

            if (chain.Build(signer.Certificate))
                return SignatureCheckResult.Valid;
            var problems = chain.ChainStatus.Aggregate(X509ChainStatusFlags.NoError, (all, s) => all | s.Status) & ~ignored;
            return problems == X509ChainStatusFlags.UntrustedRoot ? SignatureCheckResult.UntrustedRoot : SignatureCheckResult.Failure;
        }

        /// <summary>
        /// Reads the file's PKCS#7 signatures, and the ranges that the Authenticode digest leaves out:
        /// the checksum, the certificate table's directory entry and the table itself.
        /// </summary>
        private List<SignedCms> Read(out byte[] file, out (int Start, int End)[] excluded)
        {
            file = File.ReadAllBytes(this.path);
            var headers = new PEHeaders(new MemoryStream(file));
            if (headers.PEHeader == null)
                throw new BadImageFormatException("The file has no optional header.", this.path);

            int checksum = headers.PEHeaderStartOffset + 64;
            int directory = headers.PEHeaderStartOffset + (headers.PEHeader.Magic == PEMagic.PE32Plus ? 144 : 128);
            var table = headers.PEHeader.CertificateTableDirectory;
            // The certificate table's "address" is a file offset.
            if (table.RelativeVirtualAddress < 0 || table.Size < 0 || (long)table.RelativeVirtualAddress + table.Size > file.Length)
                throw new BadImageFormatException("The certificate table lies outside the file.", this.path);
            excluded = new[] { (checksum, checksum + 4), (directory, directory + 8), (table.RelativeVirtualAddress, table.RelativeVirtualAddress + table.Size) };

            var signatures = new List<SignedCms>();
            for (int offset = table.RelativeVirtualAddress, end = offset + table.Size; offset + 8 <= end;)
            {
                int length = BitConverter.ToInt32(file, offset);
                if (length < 8 || offset + length > end)
                    throw new BadImageFormatException("A certificate entry overruns the certificate table.", this.path);
                if (BitConverter.ToUInt16(file, offset + 6) == PkcsSignedData)
                {
                    var cms = new SignedCms();
                    cms.Decode(file.AsSpan(offset + 8, length - 8));
                    signatures.Add(cms);
                }
                offset += (length + 7) & ~7;
            }
            return signatures;
        }

        /// <summary>Compares the digest that SpcIndirectDataContent signs with the file's, hashed without the excluded ranges.</summary>
        private static bool DigestMatches(byte[] content, byte[] file, (int Start, int End)[] excluded)
        {
            var indirect = new AsnReader(content, AsnEncodingRules.BER).ReadSequence();
            indirect.ReadEncodedValue();
            var digestInfo = indirect.ReadSequence();
            var algorithm = digestInfo.ReadSequence().ReadObjectIdentifier();
            byte[] signedDigest = digestInfo.ReadOctetString();
            if (!HashAlgorithmName.TryFromOid(algorithm, out var hashName))
                return false;

            using var hash = IncrementalHash.CreateHash(hashName);
            int position = 0;
            foreach (var (start, end) in excluded.OrderBy(r => r.Start))
            {
                hash.AppendData(file, position, start - position);
                position = end;
            }
            hash.AppendData(file, position, file.Length - position);
            return CryptographicOperations.FixedTimeEquals(hash.GetHashAndReset(), signedDigest);
        }
    }
}
