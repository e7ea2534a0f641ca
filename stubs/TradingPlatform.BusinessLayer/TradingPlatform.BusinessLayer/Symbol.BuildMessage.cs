// Stand-in for the trading platform's API: a symbol turned back into its symbol message.
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public MessageSymbol BuildMessage() => ((IMessageBuilder<MessageSymbol>)this).BuildMessage();
    }
}
