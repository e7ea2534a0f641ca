// Stand-in for the trading platform's API: the chart asks its panel whether one of the panel's bars is shown (for the
// check mark of its menu item).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ShowToolBarStatusEventArgs : EventArgs
    {
        public bool Status { get; set; }
    }
}
