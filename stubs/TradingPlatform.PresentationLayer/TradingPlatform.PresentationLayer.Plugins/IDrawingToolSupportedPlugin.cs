// Stand-in for the trading platform's API: a plug-in that the host can add a drawing tool to.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IDrawingToolSupportedPlugin
    {
        void AddDrawingTool(DrawingType drawingType, IList<SettingItem> customSettings);
    }
}
