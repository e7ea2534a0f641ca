namespace TradingPlatform.PresentationLayer.Plugins.WatchlistPanel
{
    /// <summary>
    /// What a watchlist row keeps beside its symbol (the folder lacked it; written from its callers): the user's comment
    /// (the folder's WatchListTableItemInfoProvider pairs the same two).
    /// </summary>
    public partial class WatchlistTableItemAdditionalInfo
    {
        public string Comment { get; set; }
    }
}
