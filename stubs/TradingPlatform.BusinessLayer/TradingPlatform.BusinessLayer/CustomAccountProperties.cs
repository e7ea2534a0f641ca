// Stand-in for the trading platform's API: the names of the custom properties that the user gives an account.
namespace TradingPlatform.BusinessLayer
{
    public static partial class CustomAccountProperties
    {
        public const string CustomAccountIdentifier = nameof(CustomAccountIdentifier);
    }
}
