// Replacement for the AuthenticodeExaminer package: how the signing certificate's revocation is checked.
namespace AuthenticodeExaminer
{
    public enum RevocationChecking
    {
        /// <summary>Only revocation data already on the machine; none there is not a failure.</summary>
        Offline,

        /// <summary>Revocation data is fetched; none to be had is a failure.</summary>
        Online,
    }
}
