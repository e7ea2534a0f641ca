using TradingPlatform.BusinessLayer;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Provides access to high top color value and low bottom color value with optionally build-in support of props panel functionality
    /// </summary>
    public interface ITopBottomColors 
    {
        /// <summary>
        /// High top descendant color
        /// </summary>
        Color TopColor { get; set; }

        /// <summary>
        /// Low bottom descendant color
        /// </summary>
        Color BottomColor { get; set; }
    }
}
