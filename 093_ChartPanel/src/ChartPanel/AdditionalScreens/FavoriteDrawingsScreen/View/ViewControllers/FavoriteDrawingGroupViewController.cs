using System;
using ChartPanel.Drawings;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.View.ViewControllers
{
    /// <summary>
    /// A group of the favourite drawings screen: the folder's drawing group (its name, collapser and tools with their
    /// favourite stars) under the names that the screen calls.
    /// </summary>
    internal class FavoriteDrawingGroupViewController : DrawingGroupViewController
    {
        public FavoriteDrawingGroupViewController(IHtmlBindable bindedObject, Chart chart, string parentId)
            : base(bindedObject, chart, parentId)
        {
        }

        /// <summary>Raised with the group's name and whether it is collapsed now.</summary>
        public event Action<string, bool> StateChanged
        {
            add => this.CollapsedChanged += value;
            remove => this.CollapsedChanged -= value;
        }

        /// <summary>Shows the tool in the group.</summary>
        public void UpdateVisibility(DrawingType drawingType) => this.AddDrawing(drawingType);
    }
}
