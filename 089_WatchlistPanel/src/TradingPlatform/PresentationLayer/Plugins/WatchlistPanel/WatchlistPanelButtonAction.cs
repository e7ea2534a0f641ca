using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.WatchlistPanel
{
    /// <summary>
    /// The action of a watchlist row's button column (the folder lacked it; written from its callers): its code names
    /// the plug-in that the button opens, shown localized in the button.
    /// </summary>
    public partial class WatchlistPanelButtonAction
    {
        public WatchlistPanelButtonAction(bool requireTradingAllowed)
        {
            this.RequireTradingAllowed = requireTradingAllowed;
        }

        public bool RequireTradingAllowed { get; }

        public string Code
        {
            get => this.code;
            set
            {
                this.code = value;
                this.CodeChanged?.Invoke();
                this.ButtonTextChanged?.Invoke();
            }
        }

        private string code;

        public string LocalizedCode => loc.key(this.Code);
    }
}
