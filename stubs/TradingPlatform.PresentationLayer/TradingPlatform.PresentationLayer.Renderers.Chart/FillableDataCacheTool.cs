// Stand-in for the trading platform's API: a drawing whose area can be filled: its fill colour, the alpha the fill
// takes from the border colour, and whether its view fills it now.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class FillableDataCacheTool : DataCacheTool
    {
        /// <summary>The fill's alpha.</summary>
        public const int ColorAlpha = 40;

        /// <summary>Whether its view fills its area now.</summary>
        public bool fill = true;

        public Color FillColor { get; set; }

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                settings.Add(new SettingItemColor(nameof(this.FillColor), this.FillColor, 0));
                return settings;
            }
            set
            {
                base.Settings = value;
                if (new SettingsHolder(value).TryGetValue(nameof(this.FillColor), out SettingItem item))
                    this.FillColor = (Color)item.Value;
            }
        }
    }
}
