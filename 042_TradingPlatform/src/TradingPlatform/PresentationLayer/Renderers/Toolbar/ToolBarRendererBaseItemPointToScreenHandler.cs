/*
 * Maps one System.Drawing.Point to another; both are passed by value.
 */
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public delegate Point ToolBarRendererBaseItemPointToScreenHandler(Point p);
}
