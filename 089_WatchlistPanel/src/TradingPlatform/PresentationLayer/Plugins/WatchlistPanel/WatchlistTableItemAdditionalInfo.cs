namespace TradingPlatform.PresentationLayer.Plugins.WatchlistPanel
{
    /// <summary>
    /// What a watchlist row keeps beside its symbol (the folder lacked it; written from its callers): the user's comment
    /// (the folder's WatchListTableItemInfoProvider pairs the same two), and the id of the row it belongs to (059's option
    /// watchlist keys its legs' infos by their request's id and builds them with their saved comment).
    /// </summary>
    public partial class WatchlistTableItemAdditionalInfo
    {
        public WatchlistTableItemAdditionalInfo()
        {
        }

        public WatchlistTableItemAdditionalInfo(string id, string comment)
        {
            this.Id = id;
            this.Comment = comment;
        }

        public string Id { get; }

        public string Comment { get; set; }
    }
}
