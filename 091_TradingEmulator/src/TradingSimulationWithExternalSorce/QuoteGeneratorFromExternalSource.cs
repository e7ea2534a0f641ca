using System;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator.TradingSimulationWithExternalSorce
{
    /// <summary>
    /// Feeds an emulated symbol with the quotes of a symbol from elsewhere (another connection),
    /// handing them on under the emulated symbol's id.
    /// </summary>
    public abstract class QuoteGeneratorFromExternalSource : IDisposable
    {
        protected Action<MessageQuote> pushNewMessageQuote;
        protected Action<DomWrapper> pushNewDom;

        protected QuoteGeneratorFromExternalSource(MessageSymbol messageSymbol, Action<MessageQuote> pushNewMessageQuote, Action<DomWrapper> pushNewDom)
        {
            this.MessageSymbol = messageSymbol;
            this.pushNewMessageQuote = pushNewMessageQuote;
            this.pushNewDom = pushNewDom;
        }

        public MessageSymbol MessageSymbol { get; }

        /// <summary>
        /// Hands on the source's current state and starts following it.
        /// </summary>
        public abstract void InitializeStartValues();

        /// <summary>
        /// Stops handing on quotes; a quote that arrives later is dropped.
        /// </summary>
        public virtual void Dispose()
        {
            this.pushNewMessageQuote = null;
            this.pushNewDom = null;
        }
    }
}
