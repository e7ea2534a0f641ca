// Stand-in for the trading platform's API: a glyph button of a trading object's plate on the chart (collapse, close,
// OCO): a square text part at least as wide as it is high, clicked by a press inside it.
using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Tools.View.TradingTools.Controls
{
    public class TradingButtonController : TradingTextRectangle
    {
        public TradingButtonController() : base(false)
        {
            this.Font = Resources.Fonts.IconsFont12;
        }

        /// <summary>Pressed.</summary>
        public event Action Click;

        public int Width => this.Rectangle.Width;

        protected override int MinWidth => Height;

        public override bool CheckMouseDown(ChartMouseNativeEventArgs e)
        {
            if (!base.CheckMouseDown(e))
                return false;
            this.Click?.Invoke();
            return true;
        }

        /// <summary>Drawn in the theme's accent colours (the hover one while hovered).</summary>
        public void Draw(Graphics gr)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            using (var back = new SolidBrush(this.IsHovered ? theme.AccentHoverColor : theme.AccentColor))
            using (var border = new Pen(theme.WindowInternalBorderColor))
            using (var text = new SolidBrush(theme.AccentTextColor))
                this.Draw(gr, back, border, text);
        }
    }
}
