// Stand-in for the trading platform's API: a picture put on the clipboard.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ClipboardManager
    {
        public Image Image { get; set; }
    }
}
