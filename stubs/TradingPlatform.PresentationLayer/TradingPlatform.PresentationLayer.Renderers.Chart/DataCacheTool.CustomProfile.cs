// Stand-in for the trading platform's API: what a drawing offers the drawings built on it: its border style and ray,
// its settings (colour, the histogram's minimum price step, drawn in the background), how many points place it, the
// theme, its making by kind and set-up on a chart (InitBlock), and its release.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool
    {
        public LineStyle Style { get; set; }

        public DrawingRayType RayType { get; set; }

        /// <summary>The smallest price step of the prices it covers (0: the symbol's tick).</summary>
        public double MinPriceStep { get; set; }

        /// <summary>Drawn under the bars rather than over them.</summary>
        public bool IsBackground { get; set; }

        /// <summary>Whether its settings offer the background switch.</summary>
        public bool AllowIsBackgroundProperty { get; set; }

        /// <summary>Whether it can be saved as a template.</summary>
        public bool IsTemplateAllowed { get; set; } = true;

        /// <summary>How many points the user places to draw it (from the minimum to the maximum).</summary>
        public virtual int MinPointsCount => 1;

        public virtual int MaxPointsCount => 1;

        public virtual IList<SettingItem> Settings
        {
            get
            {
                var settings = new List<SettingItem>
                {
                    new SettingItemColor(nameof(this.Color), this.Color, 0),
                    new SettingItemDouble(nameof(this.MinPriceStep), this.MinPriceStep, 40) { Minimum = 0 },
                };
                if (this.AllowIsBackgroundProperty)
                    settings.Add(new SettingItemBoolean(nameof(this.IsBackground), this.IsBackground, 40));
                return settings;
            }
            set
            {
                var holder = new SettingsHolder(value);
                if (holder.TryGetValue(nameof(this.Color), out SettingItem item))
                    this.Color = (Color)item.Value;
                if (holder.TryGetValue(nameof(this.MinPriceStep), out item))
                    this.MinPriceStep = (double)item.Value;
                if (holder.TryGetValue(nameof(this.IsBackground), out item))
                    this.IsBackground = (bool)item.Value;
            }
        }

        /// <summary>
        /// A new drawing of the kind (the custom profile's and the alert line's own classes; the plain data for the others) on the symbol, with
        /// the settings chosen with its tool, set up for its chart.
        /// </summary>
        public static DataCacheTool Create(DrawingType type, Symbol symbol, IList<SettingItem> settings)
        {
            DataCacheTool drawing = type switch
            {
                DrawingType.CustomProfileDataCacheTool => new CustomProfileDataCacheTool(),
                DrawingType.HorizontalLineAlert => new AlertHorizontalLineDataCacheTool(),
                _ => new DataCacheTool { Type = type },
            };
            drawing.Symbol = symbol;
            if (settings != null)
                drawing.Settings = settings;
            drawing.InitBlock();
            return drawing;
        }

        /// <summary>Starts with this many empty points (placing it sets its own).</summary>
        protected void InitPoints(int count)
        {
            this.Points = new double[count][];
            for (int i = 0; i < count; i++)
                this.Points[i] = new double[2];
        }

        /// <summary>Its set-up once it is placed on a chart.</summary>
        protected virtual void InitBlock()
        {
        }

        /// <summary>The selected theme changed (its colours follow it).</summary>
        public virtual void ThemeChanged(bool applyToTable)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
