// Stand-in for the trading platform's API: the licence server's access token: there is no licence server here, so there
// is none.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Licences
    {
        public string AccessToken => null;
    }
}
