// Stand-in for the trading platform's API: what a view (a view controller is one) shows: its text, whether it is shown
// and whether the user may use it; the names under which views bind them.
namespace TradingPlatform.BusinessLayer.DataBinding.Mvvm
{
    public partial class BindableView
    {
        public string Text { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;
    }
}
