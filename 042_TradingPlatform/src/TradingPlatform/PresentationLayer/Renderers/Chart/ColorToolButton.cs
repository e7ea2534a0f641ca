namespace TradingPlatform.PresentationLayer.Renderers.Chart;

using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

/// <summary>
/// Base for buttons that edit one colour, and it paints the current colour as a small square over
/// the button icon.
/// </summary>
abstract class ColorToolButton : SettingToolButton, IColorToolButton
{
    private const int ColorSquareSize = 11;
    private const string IconGlyph = "\uE952";

    public abstract Color Color { get; protected set; }
    protected override string TooltipKey => loc.key(g.pe.쒌쓃());

    protected override string DefaultImage => g.pe.쒌쒡();

    public override Rectangle Draw(Graphics gr, Point location, bool isHovered)
    {
        var position = base.Draw(gr, location, isHovered);

        using var brush = new SolidBrush(Color);
        // The square is offset 9 and 10 pixels into the drawn button and is 11 by 11, so it is
        // drawn after the base image to stay visible on top.
        gr.FillRectangle(brush, new Rectangle(position.Location.X + 9, position.Location.Y + 10, ColorSquareSize, ColorSquareSize));

        return position;
    }

    public override void ProcessAction()
    {
        // Opens a colour picker popup of 330 by 240 placed near the chart, and passes the current
        // colour plus a callback that writes the chosen colour back through Color.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = g.pe.쒊쒓(),
            Parameters = new PluginParameters()
                .Add(g.pe.쓢쓶(), (Action<Color>)this.SetColor)
                .Add(g.pe.쑻(), Color)
                .Add(g.pe.쒌(), Renderer.GetPopupLocation(new Size(330, 240), Renderer.Chart)),
        });
    }

    private void SetColor(Color color)
    {
        Color = color;
    }
}
