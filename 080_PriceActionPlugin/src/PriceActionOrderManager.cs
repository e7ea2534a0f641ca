using PriceActionPlugin.Patterns;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace PriceActionPlugin
{
    /// <summary>
    /// The control panel's scanner: the folder's PatternControl (the scan of every instrument for every pattern on a
    /// background task, with its progress bar) under the names the control panel calls.
    /// </summary>
    internal sealed class PriceActionOrderManager : PatternControl
    {
        public PriceActionOrderManager(IHtmlBindable parentView) : base(parentView)
        {
        }

        /// <summary>A pattern's result for an instrument.</summary>
        public event EventHandler<PatternResult> PatternFound { add => this.OnStep += value; remove => this.OnStep -= value; }

        /// <summary>The scan ended (done or cancelled).</summary>
        public event EventHandler Stopped { add => this.OnComplited += value; remove => this.OnComplited -= value; }

        /// <summary>Starts a scan of the instruments for the patterns.</summary>
        public void UpdateOrdersList(List<Symbol> instruments, List<AbstractPattern> patterns) => this.Start(instruments, patterns);

        public void CancelOrders() => this.Cancel();
    }
}
