// Stand-in for the trading platform's API: a named set of trading sessions (a symbol's own or a user's custom one).
namespace TradingPlatform.BusinessLayer
{
    public partial interface ISessionsContainer
    {
        string Id { get; }
        string Name { get; }
        Session[] ActiveSessions { get; }
    }
}
