// Stand-in for the trading platform's API: the base of what the platform runs for the user (strategies): its name, description and the core it runs on.

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class ExecutionEntity
    {
        /// <summary>The core that the entity runs on.</summary>
        protected static Core Core => TradingPlatform.BusinessLayer.Core.Instance;

        public string Name { get; set; }
        public string Description { get; set; }
    }
}
