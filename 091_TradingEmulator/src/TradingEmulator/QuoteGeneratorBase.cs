using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator
{
    /// <summary>
    /// The base of a generator that makes the quotes of one emulated symbol.
    /// </summary>
    public abstract class QuoteGeneratorBase
    {
        protected QuoteGeneratorBase(MessageSymbol messageSymbol) => this.MessageSymbol = messageSymbol;

        public MessageSymbol MessageSymbol { get; }
    }
}
