// Stand-in for the trading platform's API: one check box of a filter menu (its key, text, whether it is checked, and
// what it stands for).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TableStringFilterMenuItem
    {
        public string Key { get; set; }
        public string Text { get; set; }
        public bool IsChecked { get; set; }
        public object Tag { get; set; }
    }
}
