using System;
using System.Threading;
using System.Threading.Tasks;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator
{
    /// <summary>
    /// An emulated trade server that makes its own quotes: while connected, a loop runs one
    /// simulation pass after another, and each quote it makes is served, traded against and saved.
    /// </summary>
    public abstract class TradeServerEmulatorVendorSelfQuoteGenerator : TradeServerEmulatorVendor
    {
        protected HistoryStorage historyStorage;

        private Task loop;

        /// <summary>
        /// Cancels the simulation loop; the loop also ends when its vendor cancels it.
        /// </summary>
        protected CancellationTokenSource MainEmulatorLoopCancellationToken { get; private set; }

        /// <summary>
        /// Whether the simulation loop runs while connected.
        /// </summary>
        protected virtual bool UseRandomQuoteGenerator => true;

        public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
        {
            var result = base.Connect(connectRequestParameters);
            this.historyStorage = new HistoryStorage();
            return result;
        }

        /// <summary>
        /// Starts the simulation loop once the platform has loaded the connection.
        /// </summary>
        public override void OnConnected(CancellationToken token)
        {
            base.OnConnected(token);
            if (this.UseRandomQuoteGenerator)
            {
                this.MainEmulatorLoopCancellationToken = new CancellationTokenSource();
                var loopToken = this.MainEmulatorLoopCancellationToken.Token;
                this.loop = Task.Factory.StartNew(() => this.RunLoop(loopToken), loopToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
        }

        public override void Disconnect()
        {
            this.MainEmulatorLoopCancellationToken?.Cancel();
            try
            {
                this.loop?.Wait();
            }
            catch (AggregateException)
            {
                // The loop ends by its cancellation.
            }
            this.MainEmulatorLoopCancellationToken = null;
            this.loop = null;
            base.Disconnect();
        }

        private void RunLoop(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                this.MainSimulationLoopProcess(token);
                this.DelayMainSimulationLoopProcess(token);
            }
        }

        /// <summary>
        /// One pass of the simulation: makes the next quotes and hands them to ProcessNewDom.
        /// </summary>
        protected abstract void MainSimulationLoopProcess(CancellationToken token);

        /// <summary>
        /// The pause between two passes.
        /// </summary>
        protected abstract void DelayMainSimulationLoopProcess(CancellationToken token);

        protected abstract void SaveQuote1ToDb(Quote quote);

        protected abstract void SaveQuote3ToDb(Last last);

        protected abstract void SaveMarkToDb(Mark mark);

        /// <summary>
        /// Serves one generated quote (order book, trade or mark) and saves it.
        /// </summary>
        protected void ProcessNewDom(QuotesHolder holder)
        {
            if (holder.Dom != null)
            {
                this.PushNewDom(holder.Dom);
                this.SaveQuote1ToDb(holder.Dom.GetGeneratedQuotesLevel1());
            }
            if (holder.Last != null)
            {
                this.PushNewMessageQuote(holder.Last);
                this.SaveQuote3ToDb(holder.Last);
            }
            if (holder.Mark != null)
            {
                this.PushNewMessageQuote(holder.Mark);
                this.SaveMarkToDb(holder.Mark);
            }
        }
    }
}
