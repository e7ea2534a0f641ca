// Stand-in for the trading platform's API: the DOM surface's traded volume: under each shown snapshot a bar as high as
// its trades' size against the largest shown, up to the settings' share of the window's height.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceVolumeRenderer : ChartBaseRenderer
    {
        private const string HeightPercentName = "HeightPercent";
        private int heightPercent = 20;
        private Color color;

        public override IList<SettingItem> Settings
        {
            get => new List<SettingItem> { new SettingItemInteger(HeightPercentName, this.heightPercent) { Minimum = 1, Maximum = 100 } };
            set
            {
                if (new SettingsHolder(value).TryGetValue(HeightPercentName, out var item))
                    this.heightPercent = Convert.ToInt32(item.Value);
            }
        }

        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);
            this.color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            var screenData = (advParams as ChartRendererDrawingAdvancedParams)?.TerceraChart?.MainCashItemSeries?.ChartScreenData;
            if (!this.Visible || screenData == null || screenData.Count == 0)
                return;
            double max = screenData.Max(d => (d.HistoryItem as DomSurfaceHistoryItem)?.LastSize ?? 0);
            if (max <= 0)
                return;
            var rect = window.ClientRectangle;
            int barSize = Math.Max(1, (int)window.XScale);
            using var brush = new SolidBrush(Color.FromArgb(160, this.color));
            for (int i = screenData.Count - 1, x = rect.Right - barSize; i >= 0; i--, x -= barSize)
            {
                int height = (int)(rect.Height * this.heightPercent / 100.0 * ((screenData[i].HistoryItem as DomSurfaceHistoryItem)?.LastSize ?? 0) / max);
                if (height > 0)
                    gr.FillRectangle(brush, x, rect.Bottom - height, Math.Max(1, barSize - 1), height);
            }
        }
    }
}
