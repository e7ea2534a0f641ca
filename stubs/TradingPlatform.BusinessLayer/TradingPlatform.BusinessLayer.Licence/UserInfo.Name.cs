// Stand-in for the trading platform's API: the licence server's user's name.
namespace TradingPlatform.BusinessLayer.Licence
{
    public partial class UserInfo
    {
        public string Name { get; set; }
    }
}
