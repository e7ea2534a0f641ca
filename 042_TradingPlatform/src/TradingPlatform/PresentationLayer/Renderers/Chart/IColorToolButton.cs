using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A toolbar button that edits a colour (written from its implementer, the colour button).
    /// </summary>
    internal interface IColorToolButton
    {
        Color Color { get; }
    }
}
