// Stand-in for the trading platform's API: a window's clipboard (kept in the process).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ClipboardManager
    {
        public string Text { get; private set; }

        public void SetTextToClipboard(string text) => this.Text = text;
    }
}
