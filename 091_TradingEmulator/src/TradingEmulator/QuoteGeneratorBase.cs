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

        /// <summary>
        /// Set once the generator is released; its vendor makes no quotes with it after that.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public void Dispose() => this.IsDisposed = true;
    }
}
