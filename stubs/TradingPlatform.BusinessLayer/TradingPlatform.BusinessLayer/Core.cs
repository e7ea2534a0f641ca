// Stand-in for the trading platform's API: the business layer's core, which the platform creates once.
// Its members live in partial files Core.<Area>.cs, one per area of the platform (loggers, connections, history...).
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public static Core Instance { get; } = new Core();

        private Core()
        {
        }
    }
}
