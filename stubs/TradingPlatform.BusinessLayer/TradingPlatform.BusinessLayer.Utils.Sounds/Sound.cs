// Stand-in for the trading platform's API: the sounds that the platform plays.
namespace TradingPlatform.BusinessLayer.Utils.Sounds
{
    public enum Sound
    {
        DefaultAlert,
    }
}
