// Stand-in for the trading platform's API: the header of the market depth control: each visible column's title above
// it; where allowed, a right click on it opens the corner menu that shows or hides the columns.
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using System;
using System.Collections.Generic;
using System.Drawing;
using Platform.Renderers.LadderView.Renderers.MarketDepth.Gear;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Scalper;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Header
{
    public class MarketDepthHeaderRenderer : ScalperRendererBase
    {
        private readonly ScalperGeneralSettings settings;

        public MarketDepthHeaderRenderer(ScalperGeneralSettings settings) => this.settings = settings;

        public List<MarketDepthColumnBase> Columns { get; set; } = new List<MarketDepthColumnBase>();

        public bool AllowSetColumnsVisibility { get; set; }

        /// <summary>The corner menu was shown (its choices may change the columns).</summary>
        public event Action ShowCorner;

        public override void Draw(Graphics gr)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            using var back = new SolidBrush(theme.PrimaryBackColor);
            using var text = new SolidBrush(theme.SecondaryTextColor);
            using var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
            gr.FillRectangle(back, this.Rectangle);
            foreach (var column in this.Columns)
                if (column.Visible && !column.IsSeparator)
                    gr.DrawString(column.Title, this.settings.Font, text, new Rectangle(column.Rectangle.X, this.Rectangle.Y, column.Rectangle.Width, this.Rectangle.Height), format);
        }

        public override bool ProcessMouseDown(ScalperMouseNativeEventArgs e)
        {
            if (!this.AllowSetColumnsVisibility || e.Button != NativeMouseButtons.Right)
                return false;
            var menu = MarketDepthColumnsMenu.Create(this.Columns);
            menu.Position = e.Location;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = "NativeContextMenu", Parameters = new PluginParameters("menu", menu).Add("pos", menu.Position) });
            this.ShowCorner?.Invoke();
            return true;
        }
    }
}
