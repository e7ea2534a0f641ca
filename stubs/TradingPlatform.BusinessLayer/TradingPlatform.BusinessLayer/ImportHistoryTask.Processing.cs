// Stand-in for the trading platform's API: an import is a history task; its progress is its provider's.
namespace TradingPlatform.BusinessLayer
{
    public partial class ImportHistoryTask : IHistoryProcessingTask
    {
        public string ProgressValue => this.provider.ProgressValue;
    }
}
