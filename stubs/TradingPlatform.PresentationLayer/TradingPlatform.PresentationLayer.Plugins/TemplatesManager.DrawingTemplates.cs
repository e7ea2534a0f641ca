// Stand-in for the trading platform's API: where the platform keeps the drawing templates that the user saved (none
// until one is saved).
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class TemplatesManager
    {
        public List<DrawingTemplate> DrawingTemplates { get; } = new List<DrawingTemplate>();
    }
}
