// Stand-in for the trading platform's API: a history task: on a worker thread, reads its provider's history chunk by
// chunk into its receiver (Start; Stop pauses it after the current chunk), reporting its state and progress.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TradingPlatform.BusinessLayer
{
    public partial class ImportHistoryTask : IDisposable
    {
        private readonly IHistoryDataProvider provider;
        private readonly IHistoryDataReceiver receiver;
        private readonly object sync = new object();
        private CancellationTokenSource cancellation;
        private HistoryTaskStateEnum taskState = HistoryTaskStateEnum.Ready;

        public ImportHistoryTask(IHistoryDataProvider provider, IHistoryDataReceiver receiver)
        {
            this.provider = provider;
            this.receiver = receiver;
            this.provider.ProgressChanged += this.OnProgressChanged;
        }

        public string Description { get; set; }

        public HistoryTaskStateEnum TaskState
        {
            get => this.taskState;
            private set
            {
                this.taskState = value;
                this.TaskStateChanged?.Invoke(value);
            }
        }

        public event Action<HistoryTaskStateEnum> TaskStateChanged;

        public event Action<string> ProgressChanged;

        public void Start()
        {
            lock (this.sync)
            {
                if (this.TaskState is not (HistoryTaskStateEnum.Ready or HistoryTaskStateEnum.Pauses))
                    return;
                this.cancellation = new CancellationTokenSource();
                this.TaskState = HistoryTaskStateEnum.Running;
            }
            var token = this.cancellation.Token;
            Task.Run(() => this.Run(token));
        }

        public void Stop()
        {
            lock (this.sync)
                this.cancellation?.Cancel();
        }

        public void Dispose()
        {
            this.Stop();
            this.provider.ProgressChanged -= this.OnProgressChanged;
            (this.provider as IDisposable)?.Dispose();
        }

        private void Run(CancellationToken token)
        {
            try
            {
                while (!this.provider.AllDataAlreadyProvided && !token.IsCancellationRequested)
                {
                    var history = this.provider.GetHistory(token);
                    if (history != null)
                        this.receiver.SaveHistory(history);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
                this.ProgressChanged?.Invoke(ex.Message);
            }
            lock (this.sync)
                this.TaskState = token.IsCancellationRequested && !this.provider.AllDataAlreadyProvided ? HistoryTaskStateEnum.Pauses : HistoryTaskStateEnum.Ended;
        }

        private void OnProgressChanged(string progress) => this.ProgressChanged?.Invoke(progress);
    }
}
