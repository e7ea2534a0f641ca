// Stand-in for the trading platform's API: the names of the login settings that connections share.
namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public const string LOGIN_PARAMETER_USER = "User";
        public const string LOGIN_PARAMETER_PASSWORD = "Password";
    }
}
