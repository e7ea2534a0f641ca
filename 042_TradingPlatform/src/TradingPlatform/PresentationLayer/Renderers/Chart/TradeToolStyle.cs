using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The trades' style on the chart (written from the chart trading tools renderer, its only caller): shown or not,
    /// with their billets or not, drawn in the background or not, the pen of the lines joining a position's trades; its
    /// listeners are told when its settings are applied (true when that shows it).
    /// </summary>
    internal class TradeToolStyle
    {
        private event Action<bool> changed;

        public bool Visible { get; set; }

        public bool ShowTradeBillets { get; set; } = true;

        public bool IsBackground { get; set; }

        public Pen LinePen { get; } = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemBoolean(nameof(this.Visible), this.Visible),
                new SettingItemBoolean(nameof(this.ShowTradeBillets), this.ShowTradeBillets)
            };
            set
            {
                bool wasVisible = this.Visible;
                if (value.GetItemByName(nameof(this.Visible)) is SettingItem visibleItem)
                    this.Visible = (bool)visibleItem.Value;
                if (value.GetItemByName(nameof(this.ShowTradeBillets)) is SettingItem billetsItem)
                    this.ShowTradeBillets = (bool)billetsItem.Value;
                this.changed?.Invoke(this.Visible && !wasVisible);
            }
        }

        /// <summary>Adds a listener of the style's changes.</summary>
        public void AddChangedListener(Action<bool> listener) => this.changed += listener;

        /// <summary>Removes a listener of the style's changes.</summary>
        public void RemoveChangedListener(Action<bool> listener) => this.changed -= listener;

        public void OnThemeChanged() => this.LinePen.Color = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
    }
}
