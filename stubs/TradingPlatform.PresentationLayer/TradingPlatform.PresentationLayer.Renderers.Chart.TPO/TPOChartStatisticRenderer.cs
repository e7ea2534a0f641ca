// Stand-in for the trading platform's API: the TPO chart's statistics under its profiles: a row per value (the TPO
// count, rotation factor, POC, mid point, value area top and bottom, volume), each shown or hidden by its setting.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public class TPOChartStatisticRenderer : ChartBaseRenderer
    {
        private readonly TPOChart chart;

        public TPOChartStatisticRenderer(TPOChart chart)
        {
            this.chart = chart;
            foreach (var type in Enum.GetValues<TPOChartStatisticRendererItemType>())
                this.ColumnsSettings[type] = true;
        }

        /// <summary>Whether each value's row is shown.</summary>
        public Dictionary<TPOChartStatisticRendererItemType, bool> ColumnsSettings { get; } = new Dictionary<TPOChartStatisticRendererItemType, bool>();

        public static string GetLocalized(TPOChartStatisticRendererItemType type) => loc._(type.ToString());

        public double GetValue(TPOChartItem profile, TPOChartStatisticRendererItemType type) => type switch
        {
            TPOChartStatisticRendererItemType.TPO => profile.TPO,
            TPOChartStatisticRendererItemType.RF => profile.RF,
            TPOChartStatisticRendererItemType.POC => profile.POCLevel,
            TPOChartStatisticRendererItemType.MidPoint => profile.MidPointLevel,
            TPOChartStatisticRendererItemType.ValueAreaTop => profile.ValueAreaHigh,
            TPOChartStatisticRendererItemType.ValueAreaBottom => profile.ValueAreaLow,
            _ => profile.Volume,
        };

        public override IList<SettingItem> Settings
        {
            get => this.ColumnsSettings.Select(c => (SettingItem)new SettingItemBoolean(c.Key.ToString(), c.Value)).ToList();
            set
            {
                foreach (var item in value ?? new List<SettingItem>())
                    if (Enum.TryParse<TPOChartStatisticRendererItemType>(item.Name, out var type) && item.Value is bool shown)
                        this.ColumnsSettings[type] = shown;
            }
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (!this.Visible || this.chart.TPOChartRenderer.DisplayedProfiles.Count == 0)
                return;
            var rows = this.ColumnsSettings.Where(c => c.Value).Select(c => c.Key).ToList();
            var font = this.chart.TPOChartSettings.Font;
            float y = window.ClientRectangle.Bottom - rows.Count * font.Height;
            foreach (var displayed in this.chart.TPOChartRenderer.DisplayedProfiles.Values)
                for (int row = 0; row < rows.Count; row++)
                    gr.DrawString(this.GetValue(displayed.Profile, rows[row]).ToString(), font, Brushes.Gray, displayed.Rectangle.Left, y + row * font.Height);
        }
    }
}
