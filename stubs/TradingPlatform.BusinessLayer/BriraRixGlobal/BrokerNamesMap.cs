// Stand-in for the trading platform's API: the names of the platform's own connections (the offline one).
namespace BriraRixGlobal
{
    public static partial class BrokerNamesMap
    {
        public const string OFFLINE_NAME = nameof(OFFLINE_NAME);
    }
}
