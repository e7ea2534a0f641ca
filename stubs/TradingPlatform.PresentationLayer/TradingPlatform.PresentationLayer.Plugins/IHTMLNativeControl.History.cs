// Stand-in for the trading platform's API: a browser control's address, its history (back, forward, reload) and where
// its links open.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHTMLNativeControl
    {
        string Address { get; }

        bool SupressHistoryForwarding { get; set; }

        /// <summary>Links open in the system's browser instead of the control.</summary>
        bool ProcessLinkByExternalBrowser { get; set; }

        void GoBack();

        void GoForward();

        void Refresh(bool ignoreCache);
    }
}
