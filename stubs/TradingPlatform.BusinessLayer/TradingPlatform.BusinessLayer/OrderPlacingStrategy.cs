// Stand-in for the trading platform's API: an order placing strategy: an order placed with it is handed to its OnPlaceOrder, which runs in the background and places the orders it makes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderPlacingStrategy
    {
        private readonly List<StrategyLog> logs = new List<StrategyLog>();
        private CancellationTokenSource cancellation;

        public string Name { get; protected set; }
        public DateTime CreationTime { get; } = DateTime.UtcNow;
        public OrderPlacingStrategyState State { get; private set; } = OrderPlacingStrategyState.Created;
        public PlaceOrderRequestParameters LastPlaceRequest { get; private set; }

        /// <summary>Finishes when OnPlaceOrder has returned (or thrown).</summary>
        public Task Completion { get; private set; } = Task.CompletedTask;

        public event Action<OrderPlacingStrategyState> StateChanged;
        public event Action<StrategyLog> NewLog;

        public virtual IList<SettingItem> Settings { get => new List<SettingItem>(); set { } }

        public virtual string FormatParameters() => string.Empty;

        protected abstract void OnPlaceOrder(PlaceOrderRequestParameters placeOrderRequest);

        protected virtual void OnCancel() { }

        /// <summary>Starts the strategy on the order request; what it fails with is logged and ends it as Failed.</summary>
        public TradingOperationResult PlaceOrder(PlaceOrderRequestParameters request)
        {
            this.LastPlaceRequest = request;
            Core.Instance.OrderPlacingStrategies.Add(this);
            this.cancellation = new CancellationTokenSource();
            request.CancellationToken = this.cancellation.Token;
            this.SetState(OrderPlacingStrategyState.Started);
            this.Completion = Task.Run(() =>
            {
                this.SetState(OrderPlacingStrategyState.InProgress);
                try
                {
                    this.OnPlaceOrder(request);
                    if (this.State == OrderPlacingStrategyState.InProgress)
                        this.SetState(OrderPlacingStrategyState.Finished);
                }
                catch (Exception ex)
                {
                    this.Log(ex.Message, StrategyLoggingLevel.Error);
                    this.SetState(this.cancellation.IsCancellationRequested ? OrderPlacingStrategyState.Cancelled : OrderPlacingStrategyState.Failed);
                }
            });
            return TradingOperationResult.CreateSuccess(request.RequestId);
        }

        public void Cancel()
        {
            this.SetState(OrderPlacingStrategyState.Canceling);
            this.cancellation?.Cancel();
            this.OnCancel();
            this.SetState(OrderPlacingStrategyState.Cancelled);
        }

        public void Remove() => this.SetState(OrderPlacingStrategyState.RemoveRequired);

        public StrategyLog[] GetLogs() { lock (this.logs) return this.logs.ToArray(); }

        protected void Log(string message, StrategyLoggingLevel level = StrategyLoggingLevel.Info)
        {
            var log = new StrategyLog { Time = DateTime.UtcNow, Message = message, Level = level };
            lock (this.logs)
                this.logs.Add(log);
            this.NewLog?.Invoke(log);
        }

        private void SetState(OrderPlacingStrategyState state)
        {
            this.State = state;
            this.StateChanged?.Invoke(state);
        }
    }
}
