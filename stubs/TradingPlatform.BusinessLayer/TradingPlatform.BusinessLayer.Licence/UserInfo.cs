// Stand-in for the trading platform's API: the user signed in to the licence server.
namespace TradingPlatform.BusinessLayer.Licence
{
    public partial class UserInfo
    {
        public string Email { get; set; }
    }
}
