// Stand-in for the trading platform's API: a custom property of an account passed as an object (none for another object).
namespace TradingPlatform.BusinessLayer
{
    public partial class CustomAccountPropertiesProvider
    {
        public object GetProperty(object account, string name) => account is Account a ? this.GetProperty(a, name) : null;
    }
}
