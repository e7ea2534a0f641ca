// Stand-in for the trading platform's API: copying the selected rows (their texts, tab-separated) to the clipboard.
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public void CopyAction()
        {
            string text;
            lock (this.rows)
                text = string.Join("\n", this.rows.Where(r => r.Selected).Select(r => string.Join("\t", r.Cells.Select(c => c.FormattedValue))));
            this.ClipboardManager?.SetTextToClipboard(text);
        }
    }
}
