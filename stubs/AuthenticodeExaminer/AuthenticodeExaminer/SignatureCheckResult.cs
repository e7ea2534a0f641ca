// Replacement for the AuthenticodeExaminer package: the result of checking a file's signature (Windows trust HRESULTs).
namespace AuthenticodeExaminer
{
    public enum SignatureCheckResult
    {
        Valid = 0,

        /// <summary>The name some callers give the valid result.</summary>
        Success = Valid,

        /// <summary>TRUST_E_NOSIGNATURE: the file carries no signature.</summary>
        NoSignature = unchecked((int)0x800B0100),

        /// <summary>TRUST_E_BAD_DIGEST: the signature does not match the file's content.</summary>
        BadDigest = unchecked((int)0x80096010),

        /// <summary>CERT_E_UNTRUSTEDROOT: the signature is sound but its chain ends in a root the machine does not trust.</summary>
        UntrustedRoot = unchecked((int)0x800B0109),

        /// <summary>TRUST_E_FAIL: the signing certificate's chain fails otherwise (expired, revoked, not for code signing...).</summary>
        Failure = unchecked((int)0x800B010B),
    }
}
