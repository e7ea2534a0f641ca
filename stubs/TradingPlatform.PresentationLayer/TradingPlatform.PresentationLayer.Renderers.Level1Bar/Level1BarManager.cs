// Stand-in for the trading platform's API: the Level1 bar of a panel: the symbol's bid, ask, last, change and volume
// drawn in a strip of the panel's window (each item shown as the user's settings say), refreshed on the panel's timer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Level1Bar
{
    public partial class Level1BarManager : Renderer
    {
        private static readonly string[] ItemNames = { "Bid", "Ask", "Last", "Change", "Volume" };
        private readonly BufferedGraphic canvas;
        private readonly HashSet<string> hiddenItems = new HashSet<string>();

        public Level1BarManager(INativeWindow window)
            : base(window.CreateRenderingControl("level1Bar"))
        {
            this.canvas = new BufferedGraphic(this.Draw, base.Refresh, this.NativeControl.DisposeImage, this.NativeControl.IsDisplayed, BufferedGraphicRequiredThreadType.RenderingThread);
        }

        public Symbol Symbol { get; set; }

        public IFormattedValueProvider FormattedValueProvider { get; set; }

        public Font DefaultFont { get; set; }

        public Action OpenSettings { get; set; }

        public Action LayoutUpdateRequest { get; set; }

        public int PanelHeight => 24;

        /// <summary>The items' texts as last drawn: name and value.</summary>
        public IReadOnlyList<KeyValuePair<string, string>> Texts { get; private set; } = Array.Empty<KeyValuePair<string, string>>();

        /// <summary>One check box per item: shown or not.</summary>
        public IList<SettingItem> Settings
        {
            get => ItemNames.Select((n, i) => (SettingItem)new SettingItemBoolean(n, !this.hiddenItems.Contains(n)) { Text = loc._(n), SortIndex = i }).ToList();
            set
            {
                foreach (var name in ItemNames)
                    if (value?.GetItemByName(name) is SettingItem item)
                    {
                        if ((bool)item.Value)
                            this.hiddenItems.Remove(name);
                        else
                            this.hiddenItems.Add(name);
                    }
                this.LayoutUpdateRequest?.Invoke();
            }
        }

        public void Initialize() => this.OnResize();

        public void Localize() => this.canvas.IsDirty = true;

        /// <summary>Takes the symbol's current values.</summary>
        public void OnTimerTick()
        {
            var symbol = this.Symbol;
            this.Texts = symbol == null ? Array.Empty<KeyValuePair<string, string>>() : ItemNames.Where(n => !this.hiddenItems.Contains(n))
                .Select(n => new KeyValuePair<string, string>(n, this.Format(symbol, n))).ToList();
            this.canvas.IsDirty = true;
        }

        /// <summary>Places the bar under the given margin, with its height.</summary>
        public void OnLayoutUpdated(NativeThickness margin, int padding, int height)
        {
            this.Layout.Visible = this.Visible;
            this.Layout.Margin = margin;
            this.Layout.Height = height;
            this.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
        }

        public override void OnResize()
        {
            this.canvas.Resize(this.Bounds.Width, this.Bounds.Height);
            this.canvas.IsDirty = true;
        }

        public override nint Render() => this.canvas.CurrentImage;

        public override void Dispose() => this.canvas.Dispose();

        private string Format(Symbol symbol, string name) => name switch
        {
            "Bid" => symbol.FormatPrice(symbol.Bid),
            "Ask" => symbol.FormatPrice(symbol.Ask),
            "Last" => symbol.FormatPrice(symbol.Last),
            "Change" => symbol.FormatPrice(symbol.Change),
            _ => double.IsNaN(symbol.Volume) ? string.Empty : this.FormattedValueProvider?.FormatQuantity(symbol.Volume, symbol, false) ?? symbol.FormatQuantity(symbol.Volume)
        };

        private void Draw(Graphics graphics)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            graphics.Clear(theme.MiddleBackColor);
            var font = this.DefaultFont ?? Resources.Fonts.Regular9F;
            float x = 3;
            foreach (var text in this.Texts)
            {
                string line = loc._(text.Key) + " " + text.Value;
                graphics.DrawString(line, font, new SolidBrush(theme.PrimaryTextColor), x, 3);
                x += graphics.MeasureString(line, font).Width + 10;
            }
        }
    }
}
