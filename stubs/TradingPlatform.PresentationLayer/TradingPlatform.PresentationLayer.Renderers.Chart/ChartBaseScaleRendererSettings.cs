// Stand-in for the trading platform's API: the base of a chart scale's settings (042's time scale settings derive
// from it): the scale's font and colours, its grid line, and the pens and brushes drawn with them, made anew when a
// colour changes or the theme does.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseScaleRendererSettings : ICustomizable
    {
        public Font ScaleFont = new Font(FontFamily.GenericSansSerif, 8f);
        public Color ScaleAxisColor = Color.Gray;
        public Color ScaleBackColor = Color.Black;
        public Color ScaleTextColor = Color.White;
        public Color ScaleGridColor = Color.DimGray;
        public LineStyle ScaleGridStyle;
        public int ScaleGridWidth = 1;
        public bool ScaleGridVisibility;

        public Pen scaleAxisPen => new Pen(this.ScaleAxisColor);
        public SolidBrush scaleBackBrush => new SolidBrush(this.ScaleBackColor);
        public SolidBrush scaleTextBrush => new SolidBrush(this.ScaleTextColor);
        public Pen scaleGridPen => new Pen(this.ScaleGridColor, this.ScaleGridWidth);

        public virtual IList<SettingItem> Settings { get; set; } = new List<SettingItem>();

        public virtual void ThemeChanged(bool applyToTable)
        {
        }
    }
}
