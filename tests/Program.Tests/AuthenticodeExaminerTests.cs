/*
 * Tests FileInspector, which the integrity checks rely on. An unsigned platform assembly reports
 * NoSignature and has no signatures. A copy of the signed xunit assembly yields one signature and
 * fails with BadDigest once a byte is flipped. Malformed and absent files throw. Each test gets
 * its own temp path with a fresh GUID, and Dispose deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using AuthenticodeExaminer;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The replacement for the AuthenticodeExaminer package, which the integrity checks call. Those
    /// checks end the process, so they are not touched here: what they rest on is.
    /// </summary>
    public class AuthenticodeExaminerTests : IDisposable
    {
        /// <summary>
        /// xunit creates a new instance for each test, so each test gets its own path.
        /// </summary>
        private readonly string copy = Path.Combine(Path.GetTempPath(), "authenticode-" + Guid.NewGuid().ToString("N") + ".dll");

        /// <summary>
        /// File.Delete does nothing when the file was never written.
        /// </summary>
        public void Dispose() => File.Delete(this.copy);

        [Fact]
        public void AnUnsignedBuiltAssemblyIsRefused()
        {
            var inspector = new FileInspector(typeof(TradingPlatform.BusinessLayer.Core).Assembly.Location);

            Assert.Equal(SignatureCheckResult.NoSignature, inspector.Validate(RevocationChecking.Offline));
            Assert.Empty(inspector.GetSignatures());
        }

        [Fact]
        public void ASignedFileIsReadAndRefusedOnceItsContentChanges()
        {
            // xunit's own assembly carries a real Authenticode signature.
            File.Copy(typeof(FactAttribute).Assembly.Location, this.copy);
            var signature = Assert.Single(new FileInspector(this.copy).GetSignatures());
            // The thumbprint is a SHA-1 hash in hex: 20 bytes, 40 characters.
            Assert.Equal(40, signature.SigningCertificate.Thumbprint.Length);
            // Only BadDigest is ruled out, since offline checking may give another result for the
            // certificate chain.
            Assert.NotEqual(SignatureCheckResult.BadDigest, new FileInspector(this.copy).Validate(RevocationChecking.Offline));

            var bytes = File.ReadAllBytes(this.copy);
            // Flipping every bit of one byte a third of the way in changes the signed content, so
            // the digest no longer matches.
            bytes[bytes.Length / 3] ^= 0xFF;
            File.WriteAllBytes(this.copy, bytes);

            Assert.Equal(SignatureCheckResult.BadDigest, new FileInspector(this.copy).Validate(RevocationChecking.Offline));
        }

        [Fact]
        public void AMalformedOrMissingFileThrowsWhichTheCallersCountAsUnsigned()
        {
            File.WriteAllText(this.copy, "not a portable executable");

            Assert.Throws<BadImageFormatException>(() => new FileInspector(this.copy).Validate(RevocationChecking.Offline));
            // GetSignatures on a path that doesn't exist throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new FileInspector(this.copy + ".missing").GetSignatures());
        }
    }
}
