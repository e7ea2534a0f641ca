using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Chart;

namespace ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.Model
{
    /// <summary>
    /// The favourite drawings screen's model: the drawing tools by group, as the drawing tools registry holds them (the
    /// favourites themselves are the registry's, which the side bar shows).
    /// </summary>
    internal static class FavoriteDrawingsController
    {
        public static Dictionary<string, List<DrawingType>> DrawingGroups => DrawingToolsRegistry.ToolGroups;
    }
}
