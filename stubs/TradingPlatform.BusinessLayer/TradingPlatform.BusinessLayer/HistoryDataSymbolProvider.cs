// Stand-in for the trading platform's API: a symbol's history for a request, as one chunk (loaded through the symbol
// from its connection).
using System;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryDataSymbolProvider : IHistoryDataProvider
    {
        private readonly Symbol symbol;
        private readonly HistoryRequestParameters requestParameters;

        public HistoryDataSymbolProvider(Symbol symbol, HistoryRequestParameters requestParameters)
        {
            this.symbol = symbol;
            this.requestParameters = requestParameters;
        }

        public bool AllDataAlreadyProvided { get; private set; }

        public string ProgressValue { get; private set; }

        public event Action<string> ProgressChanged;

        public HistoryHolder GetHistory(CancellationToken cancellationToken)
        {
            var history = this.symbol.GetHistory(this.requestParameters);
            this.AllDataAlreadyProvided = true;
            this.ProgressValue = $"{history.Count}";
            this.ProgressChanged?.Invoke(this.ProgressValue);
            return history.Count == 0 ? null : new HistoryHolder(history.RequestParameters, history);
        }
    }
}
