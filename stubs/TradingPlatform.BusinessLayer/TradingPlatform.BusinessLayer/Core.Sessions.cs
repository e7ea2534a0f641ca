// Stand-in for the trading platform's API: the user's custom sessions templates and their assignments.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public CustomSessions CustomSessions { get; } = new CustomSessions();
    }
}
