namespace GarmevioVendor.Rights
{
    /// <summary>The rights of the logged-in user (the vendor's usedUserRights; no piece here loads or reads them).</summary>
    internal sealed class UserRights
    {
    }
}
