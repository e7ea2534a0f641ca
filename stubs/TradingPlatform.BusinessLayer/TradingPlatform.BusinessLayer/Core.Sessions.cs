// Stand-in for the trading platform's API: the user's custom sessions containers.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IList<ISessionsContainer> CustomSessions { get; } = new List<ISessionsContainer>();
    }
}
