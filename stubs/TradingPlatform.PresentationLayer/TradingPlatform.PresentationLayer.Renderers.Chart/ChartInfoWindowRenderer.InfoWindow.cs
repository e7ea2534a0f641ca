// Stand-in for the trading platform's API: the chart's info window (the base of the charts' kinds of it, whose rows and
// data a kind replaces): 042's info window items, filled from the bar under
// the chart's last mouse move (none while the mouse has not moved over the chart), drawn by 042's info window renderers:
// a box beside the mouse at the side of the chart (the primary renderer, docked by 042's FollowMouseDocking) or a line at
// its top (the secondary one), in the theme's colours; it keeps the rows it showed last.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using InfoWindowRenderers;
using RendererShared;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow.Items;
using TradingPlatform.PresentationLayer.Renderers.Chart.Internal;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartInfoWindowRenderer
    {
        private readonly Chart chart;
        private List<InfoItem> items;
        internal Dictionary<InfoWindowShowingType, List<InfoItem>> _itemsByHeaderType;
        private IChartLegendItem sideWindow;
        private IChartLegendItem topWindow;
        private FollowMouseDocking docking;

        public ChartInfoWindowRenderer(Chart chart, ChartWindow window)
        {
            this.chart = chart;
        }

        protected Chart Chart => this.chart;

        /// <summary>Whether the mouse is over the info window (nothing in the stand-in puts it there).</summary>
        public bool IsMouseIn => this.docking?.IsMouseIn ?? false;

        /// <summary>The rows (made by InitializeItems on first use).</summary>
        internal List<InfoItem> Items
        {
            get
            {
                if (this.items == null)
                    this.InitializeItems();
                return this.items;
            }
            set => this.items = value;
        }

        /// <summary>The rows of a chart: its bar values, as the platform lists them.</summary>
        protected virtual void InitializeItems() => this.Items = new List<InfoItem>
        {
            new DateInfoItem(this.chart), new TimeInfoItem(this.chart), new BarNumberRightInfoItem(this.chart), new BarIndexInfoItem(this.chart),
            new OpenInfoItem(this.chart), new HighInfoItem(this.chart), new LowInfoItem(this.chart), new CloseInfoItem(this.chart),
            new ChangePercentInfoItem(this.chart), new RangeInfoItem(this.chart), new RangePercentInfoItem(this.chart), new RangeTicksInfoItem(this.chart),
            new HighLowInfoItem(this.chart), new VolumeInfoItem(this.chart), new TicksNumberInfoItem(this.chart), new TickCountInfoItem(this.chart),
            new DeltaInfoItem(this.chart), new ValueInfoItem(this.chart), new HistogramHighInfoItem(this.chart), new HistogramLowInfoItem(this.chart),
            new ClusterLowInfoItem(this.chart),
        };

        /// <summary>The visible rows' long labels and values as last drawn.</summary>
        public IReadOnlyList<(string Label, string Value)> Shown { get; private set; } = new List<(string, string)>();

        /// <summary>The bar under the mouse (from the oldest), or -1 while the mouse has not moved over the chart.</summary>
        public int HoveredBarIndex(ChartWindow window)
        {
            var mouse = this.chart?.lastMouseMoveArgs;
            return mouse == null ? -1 : (int)System.Math.Floor(window.PointsConverter.GetBarIndexByScreenX(mouse.Location.X));
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (this.chart == null || !this.Visible || this.DisplayVariants == DisplayVariants.None || this.chart.lastMouseMoveArgs == null)
                return;
            this.hoveredBarIndex = this.HoveredBarIndex(window);
            var data = this.GetInfoWindowData(this.chart.MainCashItemSeries);
            foreach (var item in this.Items)
                item.Update(data);
            this.Shown = this.Items.Where(i => i.Visible).Select(i => (i.GetLabel(false), i.FormattedValue)).ToList();
            var renderer = this.DisplayVariants == DisplayVariants.Top ? this.topWindow ??= this.CreateWindow(InfoWindowRendererTypes.SecondaryType)
                : this.sideWindow ??= this.CreateWindow(InfoWindowRendererTypes.PrimaryType);
            if (renderer == this.sideWindow)
            {
                // Sized by a first layout, then placed beside the mouse.
                this.docking ??= new FollowMouseDocking(window);
                this.docking.LastMouseMove = this.docking.CurrentMousePosition = this.chart.lastMouseMoveArgs.Location;
                this.docking.IsMouseIn = renderer.Bounds.Contains(this.docking.LastMouseMove);
                using (var measure = new Bitmap(1, 1))
                using (var measureGraphics = Graphics.FromImage(measure))
                    renderer.Draw(measureGraphics, window, this.Items);
                var bounds = renderer.Bounds;
                this.Docked = this.docking.CalculateDocking(ref bounds, this.Docked, window.ClientRectangle, Rectangle.Empty);
                renderer.Bounds = bounds;
            }
            renderer.Draw(gr, window, this.Items);
        }

        private int hoveredBarIndex = -1;

        /// <summary>The data of the bar under the mouse of the series that the rows read.</summary>
        protected virtual InfoWindowData GetInfoWindowData(ChartCashItemSeries cashItemSeries) =>
            new InfoWindowData { BarIndex = this.hoveredBarIndex, IsAbbreviate = this.AbbreviateVolume };

        private IChartLegendItem CreateWindow(System.Type type)
        {
            var renderer = (InfoWindowRendererBase)System.Activator.CreateInstance(type);
            var theme = Application.Instance.Themes.SelectedTheme;
            renderer.LabelColor = theme.SecondaryTextColor;
            renderer.ValueColor = theme.PrimaryTextColor;
            renderer.BackColor = theme.PrimaryBackColor;
            return renderer;
        }
    }
}
