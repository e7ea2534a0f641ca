// Stand-in for the trading platform's API: a drawing template that the user saved: its name, the drawing kind it is for
// and the settings it gives a drawing of that kind.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public class DrawingTemplate
    {
        public string Name { get; set; }

        public DrawingType Type { get; set; }

        public IList<SettingItem> Settings { get; set; }
    }
}
